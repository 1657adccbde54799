namespace EvroLio.Utils
{
    /// <summary> List&lt;T&gt; 與 List&lt;object&gt; 互轉 </summary>
    public static class CollectionItem<T>
    {
        public static List<object> ConvertTo(List<T> src) => src == null ? new List<object>() : src.Cast<object>().ToList();

        public static List<T> ToList(List<object> src) => src.Cast<T>().ToList();
    }

    /// <summary> CollectionHelper 的延伸方法形式 </summary>
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> src) => CollectionHelper.IsNullOrEmpty(src);

        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> source, int parts) => CollectionHelper.Split(source, parts);
    }
}

namespace EvroLio.Utils
{
    /// <summary> 物件轉型的延伸方法 </summary>
    public static class ObjectExtensions
    {
        /// <summary> src 是 T 時傳回它, 否則傳回 null </summary>
        public static T? Get<T>(this object src) where T : class => src as T;
    }
}
