namespace EvroLio.Utils.Webs;
/// <summary>
/// None is zero; each member stands for the content type named in its comment.
/// </summary>
public enum MetaAppEnum : int
{
    /// <summary> 無 </summary>
    None = 0,
    /// <summary> text/html </summary>
    Html,
    /// <summary> application/xhtml+xml </summary>
    Xml,
    /// <summary> application/json </summary>
    JSon
}
