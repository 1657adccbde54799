/*
 * Code-behind for the settings page: the constructor fills the font-scale slider, map-rotation
 * switch and pin-size slider from the static InitSetting values and FontScale. The event handlers
 * then write user changes back. The font slider goes to FontScale, map rotation goes to
 * InitSetting and to the stored database record, and auto-select goes to InitSetting with a backup
 * change flag. The font properties build fonts from the TrainButton families, scaled by
 * SliderMinu1Value, and OnPropertyChanged keeps the font slider within a fixed width.
 */
namespace BusStop.Pages;

using Microsoft.Maui.Controls;
using UtilityLibs.Maui.FileSystemUtilitys;

public partial class PageSettings : ContentPage
{
    public PageSettings()
    {
        InitializeComponent();
        ShowMessage(Properties.Resources.SettingsStartupPrompt);

        // The slider holds a ratio rather than a size: if the default size is twice BaseFontSize,
        // the slider shows 2. SliderFontScale_ValueChanged multiplies it back.
        SliderFontScale.Value = FontScale.GetDefaultFontSize() / FontScale.BaseFontSize;
        SwRotateMap.IsToggled = InitSetting.MapRotation == TrueOrFalse.True;

        double? setting_MapPinIconSizeScale = InitSetting.MapPinIconSizeScale;

        // A missing pin scale is replaced with 1 so that reading .Value below does not throw on a
        // null nullable.
        if (setting_MapPinIconSizeScale == null)
        {
            InitSetting.MapPinIconSizeScale = 1;
        }
        SliderMapPinSize.Value = InitSetting.MapPinIconSizeScale.Value;
    }
    /// <summary>
    /// Upper bound in device units for the font slider's width, enforced in OnPropertyChanged.
    /// </summary>
    double SliderMaximumWidth = 200;

    /// <summary>
    /// Each get returns a new Lazy, so the font is built on first access to that instance, using
    /// SliderMinu1Value as it stands then; nothing is cached between gets.
    /// </summary>
    public Lazy<IFont> BusButtonFont
    {
        get
        {

            return new Lazy<IFont>(() => TrainButton.Watch!.FontFamily.ToFont(FontScale.LabelMediumSize * SliderMinu1Value));
        }

    }
    public Lazy<IFont> ImageButtonMainPageSmallFont
    {
        get
        {
            // Two units are subtracted after scaling, so this font stays smaller than the other
            // small fonts at every scale.
            return new Lazy<IFont>(() => TrainButton.Watch!.FontFamily.ToFont(FontScale.LabelSmallSize * SliderMinu1Value - 2));
        }
    }

    public Lazy<IFont> LabelTitleSettingPageBigFont
    {
        get
        {

            return new Lazy<IFont>(() => TrainButton.Default!.FontFamily.ToFont(FontScale.LabelBigSize * SliderMinu1Value));
        }
    }

    public Lazy<IFont> LabelSettingMediumFont
    {
        get
        {
            return new Lazy<IFont>(() => TrainButton.Default!.FontFamily.ToFont(FontScale.LabelMediumSize * SliderMinu1Value));
        }

    }
    public Lazy<IFont> LabelSetting001Font
    {
        get
        {
            return new Lazy<IFont>(() => TrainButton.Default!.FontFamily.ToFont(FontScale.LabelMediumSize * SliderMinu1Value));
        }
    }
    public Lazy<IFont> LabelControlMediumFont
    {
        get
        {
            return new Lazy<IFont>(() => TrainButton.Default!.FontFamily.ToFont(FontScale.LabelMediumSize * SliderMinu1Value));
        }
    }
    public Lazy<IFont> LabelControl001Font
    {
        get
        {

            return new Lazy<IFont>(() => TrainButton.Default!.FontFamily.ToFont(FontScale.LabelMediumSize * SliderMinu1Value));
        }
    }

    public Lazy<IFont> LabelPageFooterNoFontSizeStyleFont
    {
        get
        {
            return new Lazy<IFont>(() => TrainButton.Default!.FontFamily.ToFont(FontScale.LabelSmallSize * SliderMinu1Value));
        }

    }

    public Lazy<IFont> ButtonExchangeFont
    {
        get
        {

            return new Lazy<IFont>(() => TrainButton.Default!.FontFamily.ToFont(FontScale.LabelSmallSize * SliderMinu1Value));
        }
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        // nameof yields just "Width", and this override receives the page's own property changes,
        // so the check runs when the page's width changes.
        if (propertyName == nameof(SliderFontScale.Width))
        {
            if (SliderFontScale.Width > SliderMaximumWidth)
            {
                // Only caps the slider; a later narrower width leaves WidthRequest at the maximum.
                SliderFontScale.WidthRequest = SliderMaximumWidth;
            }
        }

        // This line must come last as it raises the event
        base.OnPropertyChanged(propertyName);
    }
    private void SliderFontScale_ValueChanged(object sender, ValueChangedEventArgs e)
    {
        // Assumes InitFontScale returns an instance; the scaled size is narrowed to float.
        FontScale.InitFontScale()!.SetTransitTimetableDefaultFontSize((float)(e.NewValue * FontScale.BaseFontSize));
    }

    public async void SwRotateMap_Toggled(object sender, ToggledEventArgs e)
    {
        IDirectoryInfo directoryInfo = SRuntimeInfo.AppDataDirectoryCore;

        // CreateSubdirectory returns the existing folder if present, so repeated toggles reuse one
        // database location.
        DirectoryInfo DBDirectoryInfo = new(directoryInfo.FullName);
        XDataBaseLib dataBaseLib = new(DBDirectoryInfo.CreateSubdirectory(SRuntimeInfo.OpenDataBaseFolderName));

        using ScopeStatus status = dataBaseLib.GetScopeStatus();

        // With no stored record, neither the static value nor the record changes, yet the
        // changed-data and update calls below still run.
        InitSetting? init = dataBaseLib.GetInitSetting();
        if (init != null)
        {
            if (e.Value)
            {
                // The static value is set alongside the record so in-memory readers see the change
                // before the save completes.
                InitSetting.MapRotation = TrueOrFalse.True;
                init.SetMapRotation(status, TrueOrFalse.True);
                dataBaseLib.SetInitSetting(init, AppBuildFrom.Setting, bSetChangeTime: true);
            }
            else
            {
                InitSetting.MapRotation = TrueOrFalse.False;
                init.SetMapRotation(status, TrueOrFalse.False);
                dataBaseLib.SetInitSetting(init, AppBuildFrom.Setting, bSetChangeTime: true);
            }
        }
        dataBaseLib.ChangedData(status);
        await dataBaseLib.UpDataAsync(status);
    }

    private void ImgSettingPage_Clicked(object sender, EventArgs e)
    {
        // Pops only when this page is on top, so a tap cannot remove a page pushed above it; the
        // pop is not awaited.
        if (this.Navigation.NavigationStack.Last<Page>() == this)
        {
            Navigation.PopAsync();
        }
    }

    /// <summary>
    /// Marked async but completes synchronously with a newly constructed page.
    /// </summary>
    public async static Task<PageRouteSearchOrSetting?> GetPageRouteSearchOrSettingAsync(DirectoryInfo dir, TrafficDataLibs.STraffic sTraffic, TrafficLibs.CheckBoxSelectLoadData.L2.Conditions conditions)
    {
        return new PageRouteSearchOrSetting(dir, sTraffic, conditions);
    }

    private void ButtonExchange_Clicked(object sender, EventArgs e)
    {

        ShowMessage("まだ作っていません．");
        return;
    }

    private void SwAdvanceSearch_Toggled(object sender, ToggledEventArgs e)
    {
        if (e.Value)
        {
            // Falls back to this page when no next page has been set; loading runs only when the
            // switch turns on.
            if (this.ContentPageLoadNext == null)
            {
                this.ContentPageLoadNext = this;
            }
            AppVars.AppTrafficInfo.Load(this, this.ContentPageLoadNext, this.Stream, sTraffic, conditions);
        }
    }

    public async void SwAutoSelectTheRecordedRoute_Toggled(object sender, ToggledEventArgs e)
    {
        // The backup entry is awaited before the setting changes and the page is flagged as
        // changed.
        await this.InsertAutoBackUpDataSettingForceAsync(DataBase.Table.SettingChangeFlagPage.SettingPage);

        InitSetting.AutoSelectTheRecordedRoute = (e.Value) ? TrueOrFalse.True : TrueOrFalse.False;
        StatusBackUpDataN.SetChanged(DataBase.Table.SettingChangeFlagPage.SettingPage);

    }
}
