namespace DefineLibs.Classes {
    public class DebugGet {
        /// <summary>
        /// 是否寫入log, default : true
        /// </summary>
        public bool IsWriteLog { get; set; }
        /// <summary>
        /// 是否寫入來源檔名和行數, default false
        /// </summary>
        public bool IsWriteFileLine { get; set; }

        /// <summary>
        /// New instances start with logging on and file and line off; SpecialFiles sets the same
        /// two values again in its own constructor.
        /// </summary>
        public DebugGet() {
            IsWriteLog = true;
            IsWriteFileLine = false;
        }

        /// <summary>
        /// 寫入偵測紀錄
        /// </summary>
        /// <param name="src">偵測資訊</param>
        /// <param name="file">來源檔名, default : null</param>
        /// <param name="line">行數, default : 0</param>
        public void WriteLine(object src, string file = null, int line = 0) {
        }

        /// <summary>
        /// 寫入偵測紀錄
        /// </summary>
        /// <param name="src">偵測資訊</param>
        /// <param name="file">來源檔名, default : null</param>
        /// <param name="line">行數, default : 0</param>
        public void WriteLine(string src, string file = null, int line = 0) {
        }
    }
}
