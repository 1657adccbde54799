namespace EvroLio.Utils
{
    /// <summary> 同步/非同步的小工具 </summary>
    public static class SyncAsyncHelper
    {
        /// <summary> 不做任何事的動作 </summary>
        public static void Nop()
        {
        }
    }
}
