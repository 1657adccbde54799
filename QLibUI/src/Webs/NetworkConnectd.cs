/*
 * Keeps a snapshot of network access and connection profiles by subscribing to the static
 * Connectivity.ConnectivityChanged event at construction. The parameterless constructor hooks its
 * own handler, which copies each event's NetworkAccess and ConnectionProfiles into Access and
 * Profiles. The other constructor hooks the caller's handler instead, so the properties stay
 * untouched unless that handler calls SetMemberProperties. Until the first change event both
 * properties hold their defaults, with Profiles null. NetworkConnectd behaves the same way as
 * NetworkConnectProfile.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Networking;

namespace QLibUI.Utils.Webs
{
    public class NetworkConnectProfile
    {
        public NetworkAccess Access { get; set; }

        public IEnumerable<ConnectionProfile> Profiles { get; set; }

        public NetworkConnectProfile()
        {
            // Nothing in the class removes this handler, so the static event keeps the instance
            // reachable and updating for as long as the app runs.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        public NetworkConnectProfile(EventHandler<ConnectivityChangedEventArgs> connectivityChanged)
        {
            Connectivity.ConnectivityChanged += connectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            this.Access = e.NetworkAccess;
            this.Profiles = e.ConnectionProfiles;
        }

        /// <summary>
        /// Lets a handler passed to the second constructor copy the event data into this instance,
        /// the same way the built-in handler does.
        /// </summary>
        public void SetMemberProperties(ConnectivityChangedEventArgs e)
        {
            this.Access = e.NetworkAccess;
            this.Profiles = e.ConnectionProfiles;
        }

    }

    /// <summary>
    /// 使用網路狀態監聽功能
    /// 使用前一定要先宣告一個　　NetworkConnectd　　物件
    /// 並註冊　　connectivityChanged　　的函數
    /// 使用 MVVM 模式方式
    /// 可以在 ViewModel 中註冊　 connectivityChanged　 被指派的函數
    /// 例如 ViewModel 中有 XFMobileViewModel 函數函數
    /// 可以在建構函數呼叫 ViewModel 的 connectivityChanged　 如下 :
    /// this.connectivityChanged = XFMobileViewModel;
    /// </summary>
    [Obsolete("change to use NetworkConnectProfile class")]
    public class NetworkConnectd
    {
        public NetworkAccess Access { get; set; }

        public IEnumerable<ConnectionProfile> Profiles { get; set; }

        public NetworkConnectd()
        {
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        public NetworkConnectd(EventHandler<ConnectivityChangedEventArgs> connectivityChanged)
        {
            Connectivity.ConnectivityChanged += connectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            this.Access = e.NetworkAccess;
            this.Profiles = e.ConnectionProfiles;
        }

        public void SetMemberProperties(ConnectivityChangedEventArgs e)
        {
            this.Access = e.NetworkAccess;
            this.Profiles = e.ConnectionProfiles;
        }

    }
}
