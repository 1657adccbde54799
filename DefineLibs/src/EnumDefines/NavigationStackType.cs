namespace DefineLibs.EnumDefines {
    /// <summary>
    /// 設定使用 Modal 或是 Push page 的方式切換頁面
    /// </summary>
    public enum NavigationStackType {
        /// <summary>
        /// Modal 切換頁面; App will hold the page stack from previous pages in memory.
        /// </summary>
        ModalStack,

        /// <summary>
        /// Push page 切換頁面; New pages are going to be pushed at the top of the stack one at a time.
        /// </summary>
        NavigationStack,

        // Other names the files use for the same two.
        Modal = ModalStack,
        Navigation = NavigationStack,
        NavigationStackAsync = NavigationStack,
    }
}
