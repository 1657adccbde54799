namespace EvroLio.Utils.Webs;
/// <summary> 網路連線方法選擇 </summary>
public enum NetGetOrPost
{
    /// <summary> 使用 Http Get 下接連線 </summary>
    Get,
    /// <summary> 使用 Http Post 方式上傳資料再進行連線 </summary>
    Post,
    /// <summary> 使用 Http 取得指定資訊 </summary>
    Head
}
