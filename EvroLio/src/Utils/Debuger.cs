/*
 * Sends debug text to System.Diagnostics.Debug through one shared Debuger instance.
 * DebugerWithName subclasses prefix each line with their runtime type name.
 */
using System.Diagnostics;

namespace EvroLio.Utils
{
    /// <summary> 偵錯輸出, 寫到 Debug </summary>
    public class Debuger
    {
        public void WriteLine(object src)
        {
            Debug.WriteLine(src);
        }
    }

    public static class DebugGeter
    {
        public static Debuger Get { get; } = new Debuger();
    }

    public class DebugerWithName
    {
        protected void WriteLine(string src)
        {
            // GetType gives the subclass's name, so a Foo subclass writes "Foo: text".
            DebugGeter.Get.WriteLine(GetType().Name + ": " + src);
        }

        protected void WriteFormat(string format, params object[] args)
        {
            WriteLine(string.Format(format, args));
        }
    }
}
