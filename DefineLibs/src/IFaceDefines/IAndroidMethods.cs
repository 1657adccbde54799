namespace DefineLibs.IFaceDefines
{
    /// <summary>
    /// Process and GPS control that is specific to the platform; the interface only declares it.
    /// </summary>
    public interface IAndroidMethods
    {
        /// <summary>
        /// close app not including [recents] (Android only).
        /// </summary>
        void CloseApp();

        /// <summary>
        /// close app.
        /// </summary>
        /// <param name="activityFinish">also close [recents].</param>
        void CloseApp(bool activityFinish);

        /// <summary>
        /// close [this app] desplay in recents, but process still alive but not on window.
        /// <para>關閉 App 在 recents 中顯示; 執行緒仍存在但不在視窗中.</para>
        /// </summary>
        void CloseAppFinishAndRemoveTask();

        /// <summary>
        /// to setting activity show GPS detail page.
        /// </summary>
        void OpenGpsSettings();

        /// <summary>
        /// Returns true if the GPS is opened.
        /// </summary>
        /// <returns></returns>
        bool IsGpsOpened();

        /// <summary>
        /// receiver is typed object, so a platform receiver can be passed without this library
        /// referencing platform types.
        /// </summary>
        void UnregisterReceiver(object receiver);

    }
}
