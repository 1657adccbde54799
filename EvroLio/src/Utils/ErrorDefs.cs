namespace EvroLio.Utils
{
    /// <summary> 類別定義 </summary>
    public enum ErrorDefs
    {
        /// <summary> 無 </summary>
        No = 0,
        /// <summary> 未知 </summary>
        Unknown = 1,
        /// <summary> 輸入參數錯誤 </summary>
        Parameter = 2,
        /// <summary> 數量錯誤 </summary>
        Count = 3,
        /// <summary> 文字錯誤 </summary>
        Text = 4
    }
}
