/*
 * Gathers static debug-output entry points that take string or object input, with conditional
 * variants that take a bool log flag. The class keeps a Debuger obtained from DebugGeter.Get and a
 * dash separator as static state.
 */
namespace EvroLio.Utils.Classes
{
    public static class DebugerUI
    {
        /// <summary>
        /// DebugGeter.Get runs once, when the class is first initialized, and the result is kept
        /// for the class's lifetime.
        /// </summary>
        private static Debuger DB { get; } = DebugGeter.Get;
        private static string WithLine { get; } = "------";

        public static void WriteLine(string src)
        {
         
        }
        public static void WriteWithLine(string src)
        {
           
        }
        public static void WriteMLine(string src)
        {
            
        }
        public static void WriteLineIf(string src, bool log)
        {
          
        }
        public static void WriteMLine()
        {
           
        }

        public static void WriteMLineIf(string src, bool log)
        {
           
        }
        public static void WriteLine(object src)
        {
           
        }
        public static void WriteMLine(object src)
        {
           
        }

        public static bool IsWriteLog
        {
            set
            {
            }
        }

        /// <summary>
        /// Obsolete with the error flag set to true, so any call to either WriteLineCS overload
        /// fails to compile.
        /// </summary>
        [Obsolete("not used", true)]
        public static void WriteLineCS(object src)
        {
        }

        [Obsolete("not used", true)]
        public static void WriteLineCS(string src)
        {
        }
    }
}
