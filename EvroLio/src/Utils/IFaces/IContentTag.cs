namespace EvroLio.Utils.IFaces;

/// <summary> 內文及標記 介面 </summary>
public interface IContentTag
{
    /// <summary> 內文 </summary>
    public object Content { get; set; }
    /// <summary> 標記 </summary>
    public object Tag { get; set; }
}
