/*
 * Handles the settings page's back button and taps on text items that open help, legal or store
 * links, or the app's system settings. The back handler animates the tapped button, then on the UI
 * thread either pops this page or runs the page's own back handling. Taps are gated by
 * ClickLocker. Inside the UI callback, each early return and the normal end release that lock.
 * Each tapped item must carry a UserManualFlags in Tag and an AppPublishStore in Tag2.
 */
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils.Classes;
using STraffic.STrafficLibs;
using IxraTec.ForAllLibs;

namespace BusStop.Pages;

public partial class PageSettings : ContentPage {

    private async void btnBack_OnClicked(object sender, EventArgs e) {

        if (sender is ImageButton u)
            await Task.WhenAll(QLibUI.Utils.UIs.UIHelper.ImageButtonAnimation(u, 100));

        // IsBackPressUsePopPage chooses between popping through the shared runtime and the page's
        // own OnBackButtonPressed.
        await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, async () => {

            if (HKTrafficLibs.Rt.Ins.IsBackPressUsePopPage)
                await HKTrafficLibs.Rt.Ins.PopPageAsync(this);
            else
                OnBackButtonPressed();
        }));
    }

    private async void tapGestureRecognizer_OnTapped(object sender, TappedEventArgs e) {

        // A tap that arrives while ClickLocker is held is dropped, and this path does not release
        // the lock.
        if (RtsControl.IsLocked(PN, ClickLocker))
            return;

        await Views1.OnTapped(sender, false, "lbText");
        await Task.WhenAll(
            HKTrafficLibs.Rt.Ins.UIAsync(this, async() => {

                // Without a text item the lock would stay held and block later taps, so it is
                // released first.
                ClassLibs.ClassLib.TextItem? ti = RtsControl.GetTappedSenderTextItem(sender);
                if (ti == null) {
                    ObjectLocker.UnLocked(ClickLocker);
                    return;
                }

                if (ti.Tag is not UserManualFlags flag) {
                    ObjectLocker.UnLocked(ClickLocker);
                    return;
                }
                // Tag2 is only checked for its type, and its value is not read.
                if (ti.Tag2 is not AppPublishStore) {
                    ObjectLocker.UnLocked(ClickLocker);
                    return;
                }

                AppStoreSettings ss = new();
                // The parsed settings for BusStop supply the URL parts used below.
                ss.Parse(AppProjectName.BusStop);

                string lang1 = "tchi";
                string lang2 = "schi";
                string lang3 = "eng";
                string url = string.Empty;

                // With a traditional Chinese UI, the manual URL becomes UrlBase + UrlManualHead +
                // "tchi". Any culture other than tChi or sChi gets "eng".
                switch (flag)  {
                    case UserManualFlags.UsersManual:
                        url = ss.UrlBase + ss.UrlManualHead;
                        switch (STraffic.STrafficLibs.RTRunner.Ins.GetUICulture()) {
                            case EvroLio.Utils.UICultureFlags.tChi:
                                url += lang1;
                                break;
                            case EvroLio.Utils.UICultureFlags.sChi:
                                url += lang2;
                                break;
                            default:
                                url += lang3;
                                break;
                        }
                        await HKTrafficLibs.Rt.Ins.OpenUrl(url);
                        break;
                    case UserManualFlags.GooglePlayDevHome:
                        url = ss.UrlGooglePlayDevHome;
                        await HKTrafficLibs.Rt.Ins.OpenUrl(url);
                        break;
                    case UserManualFlags.AppSettingPage:
                        // On platforms other than Android this case opens nothing.
                        if (QLibUI.Utils.UIs.AppHelper.Platforms.Android)
                            HKTrafficLibs.Rt.Ins.InsAppSetting?.OpenAppSetting(Microsoft.Maui.ApplicationModel.AppInfo.Current.PackageName);
                        break;
                    case UserManualFlags.Terms:
                        url = ss.UrlBase + ss.UrlTermsHead;
                        await HKTrafficLibs.Rt.Ins.OpenUrl(url);
                        break;
                    case UserManualFlags.PrivacyPolicy:
                        url = ss.UrlBase + ss.UrlPrivacyPolicyHead;
                        await HKTrafficLibs.Rt.Ins.OpenUrl(url);
                        break;
                    case UserManualFlags.WindowsStorePage:
                        url = ss.UrlWindowsStorePage;
                        await HKTrafficLibs.Rt.Ins.OpenUrl(url);
                        break;
                    default:
                        break;
                }

                // The lock is released only after the awaited OpenUrl call has returned.
                ObjectLocker.UnLocked(ClickLocker);
            }));
    }
}
