namespace EvroLio.Utils.IFaces;
/// <summary> 執行時 Resource 資源 基礎功能介面 </summary>
public interface IRTResBase
{
    /// <summary> 取得 Resource 文字資源 </summary>
    public string Get(string key);
}
