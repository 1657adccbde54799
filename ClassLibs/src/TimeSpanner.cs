namespace ClassLibs.ClassLib
{
    /// <summary>
    /// 把時間切開
    /// </summary>
    public class TimeSpanner
    {
        /// <summary>
        /// 時 2位對齊 以字串保存
        /// </summary>
        public string Hours { get; set; }

        /// <summary>
        /// 分 2位對齊 以字串保存
        /// </summary>
        public string Minutes { get; set; }

        /// <summary>
        /// 秒 2位對齊 以字串保存
        /// </summary>
        public string Seconds { get; set; }

        /// <summary>
        /// 毫秒 4位對齊 以字串保存
        /// </summary>
        public string Milliseconds { get; set; }
    }
}
