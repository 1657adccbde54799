namespace DefineLibs.EnumDefines {
    /// <summary>
    /// 執行的狀態
    /// </summary>
    public enum GpsLocationResultType {
        None,
        OK,
        Failed,
        Error,
        GpsClosed,
        /// <summary>
        /// Success is an alias with OK's value, so the two compare equal.
        /// </summary>
        Success = OK
    }
}
