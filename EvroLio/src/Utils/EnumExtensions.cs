namespace EvroLio.Utils
{
    /// <summary> 物件轉成列舉的延伸方法 </summary>
    public static class EnumExtensions
    {
        /// <summary> src (列舉值或文字) 以名稱對應到 T 的成員, 對不到傳回 defaultValue </summary>
        public static T ToEnum<T>(this object? src, T defaultValue) where T : struct, Enum
        {
            if (src is T t) { return t; }
            var name = src?.ToString();
            if (string.IsNullOrWhiteSpace(name)) { return defaultValue; }
            return Enum.TryParse(name, out T value) && Enum.IsDefined(value) ? value : defaultValue;
        }
    }
}
