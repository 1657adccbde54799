/*
 * Builds the page's controls in code and registers each named one, with enabled and visible states
 * bound through resource converters to AITimer's IsRunning, Views3's items and the message labels'
 * text.
 */
using GuiView.Libs.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace BusStop.Pages.WinUIs
{
    public partial class PageLRT : ContentPage
    {
        /// <summary>
        /// These attributes tell the compiler that every listed field holds a non-null value once
        /// this method returns.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.MemberNotNull("Img")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("Views1")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("Views2")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("AITimer")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("LbMsg")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("LbNetErrorMsg")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("Views3")]
        private void InitializeComponent()
        {
            bool isWatch = DeviceInfo.Idiom == DeviceIdiom.Watch;

            object Res(string key) =>
                Resources.TryGetValue(key, out object value) ? value : Application.Current.Resources[key];

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            void Register(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            Img = new ImageButton();
            Views1 = new GridTextItemWinUI();
            Views2 = new GridTextItemWinUI();
            AITimer = new ActivityIndicator();
            LbMsg = new Label();
            LbNetErrorMsg = new Label();
            Views3 = new AutoHeightOneCollectionView();

            Register("Img", Img);
            Register("Views1", Views1);
            Register("Views2", Views2);
            Register("AITimer", AITimer);
            Register("LbMsg", LbMsg);
            Register("LbNetErrorMsg", LbNetErrorMsg);
            Register("Views3", Views3);

            Binding TimerEnabledBinding() =>
                new Binding("IsRunning", converter: (IValueConverter)Res("AITimeToEnabledConv"), source: AITimer);
            Binding ItemsLoadedBinding() =>
                new Binding("DataView.ItemsSource", converter: (IValueConverter)Res("NullToBoolConv"), source: Views3);
            Style IconStyle() =>
                (Style)(isWatch ? Res("ImageButton_Watch") : Res("Style_ImageButton_Normal"));
            LayoutOptions iconOptions = isWatch ? LayoutOptions.Center : LayoutOptions.End;

            Style = (Style)Res("Style_Page");

            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(32) },
                    new ColumnDefinition { Width = GridLength.Star },
                },
            };
            var titleIcon = new Image
            {
                Source = (ImageSource)Res("Image_Icon"),
                Style = (Style)Res("Style_Image_TitleView"),
            };
            Grid.SetRow(titleIcon, 0);
            Grid.SetColumn(titleIcon, 0);
            titleGrid.Children.Add(titleIcon);
            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)Res("LabelTitleView_Style001"),
                Text = global::BusStop.Properties.Resources.LRT,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            titleGrid.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleGrid);

            var content = new StackLayout();

            Grid.SetRow(Img, 0);
            Grid.SetColumn(Img, 0);
            Img.Margin = isWatch ? new Thickness(0, 40, 0, 0) : new Thickness(0, 0, 0, 0);
            Img.SetBinding(IsEnabledProperty, TimerEnabledBinding());
            Img.Source = (ImageSource)Res("Image_ArrowLeft");
            Img.Style = (Style)Res("ImageButton_MainPage_Small");
            var hiddenLabel = new Label { IsVisible = false };
            content.Children.Add(isWatch ? (View)Img : hiddenLabel);

            Views1.Margin = new Thickness(4, 6, 4, 6);
            Views1.IsVisible = false;
            Views1.LayoutColor = (Color)Res("Color_DataView_New_001");
            Views1.TitleColor = (Color)Res("Color_Dark_All_BackgroundColor");
            content.Children.Add(new ScrollView { Content = new StackLayout { Children = { Views1 } } });

            Views2.Margin = new Thickness(4, 6, 4, 6);
            Views2.IsVisible = false;
            Views2.LayoutColor = (Color)Res("Color_DataView_New_001");
            Views2.TitleColor = (Color)Res("Color_Dark_All_BackgroundColor");
            content.Children.Add(new ScrollView { Content = new StackLayout { Children = { Views2 } } });

            AITimer.Style = (Style)Res("Style_ActivityIndicator_Normal");
            content.Children.Add(new StackLayout { Children = { AITimer } });

            var messagePanel = new StackLayout
            {
                BackgroundColor = (Color)Res("Color_Dark_All_BackgroundColor"),
                HorizontalOptions = isWatch ? LayoutOptions.Center : LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
            };
            messagePanel.SetBinding(IsVisibleProperty, new Binding("IsVisible", source: LbMsg));
            LbMsg.SetBinding(IsVisibleProperty, new Binding("Text", converter: (IValueConverter)Res("TextEmptyToVisibleConv"), source: RelativeBindingSource.Self));
            LbMsg.Style = (Style)Res("LabelItem_MediumStyle004Ver2");
            messagePanel.Children.Add(LbMsg);
            content.Children.Add(messagePanel);

            var iconPanel = new StackLayout { Style = (Style)Res("StackLayout_Append_Icon") };
            iconPanel.SetBinding(IsVisibleProperty, new Binding("IsVisible", source: Views2));

            var mapIcon = new ImageButton
            {
                HorizontalOptions = iconOptions,
                Source = (ImageSource)Res("Image_MapIcon"),
                Style = IconStyle(),
            };
            mapIcon.SetBinding(IsVisibleProperty, new Binding("IsVisible", source: Views2));
            mapIcon.Released += MapIcon_Clicked;
            mapIcon.SetBinding(IsEnabledProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)Res("AllTrueMultiConv"),
                Bindings =
                {
                    TimerEnabledBinding(),
                    new Binding("IsVisible", source: Views2),
                },
            });
            iconPanel.Children.Add(mapIcon);

            var nearbyStopIcon = new ImageButton
            {
                HorizontalOptions = iconOptions,
                Source = (ImageSource)Res("Image_Bus"),
                Style = IconStyle(),
            };
            nearbyStopIcon.Released += NearbyStopIcon_Clicked;
            nearbyStopIcon.SetBinding(IsEnabledProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)Res("AllTrueMultiConv"),
                Bindings =
                {
                    TimerEnabledBinding(),
                    ItemsLoadedBinding(),
                },
            });
            nearbyStopIcon.SetBinding(IsVisibleProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)Res("AllTrueMultiConv"),
                Bindings =
                {
                    ItemsLoadedBinding(),
                    new Binding("UseNearbyStopIcon", converter: (IValueConverter)Res("BoolToVisibleConv"),
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(PageLRT))),
                },
            });
            iconPanel.Children.Add(nearbyStopIcon);

            var refreshIcon = new ImageButton
            {
                HorizontalOptions = iconOptions,
                Source = (ImageSource)Res("Image_RefreshIcon"),
                Style = IconStyle(),
            };
            refreshIcon.SetBinding(IsEnabledProperty, TimerEnabledBinding());
            refreshIcon.SetBinding(IsVisibleProperty, ItemsLoadedBinding());
            refreshIcon.Released += UpdateTime_Clicked;
            iconPanel.Children.Add(refreshIcon);
            content.Children.Add(iconPanel);

            var errorPanel = new StackLayout
            {
                HorizontalOptions = isWatch ? LayoutOptions.Center : LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
            };
            errorPanel.SetBinding(IsVisibleProperty, new Binding("IsVisible", source: LbNetErrorMsg));
            LbNetErrorMsg.SetBinding(IsVisibleProperty, new Binding("Text", converter: (IValueConverter)Res("TextEmptyToVisibleConv"), source: RelativeBindingSource.Self));
            LbNetErrorMsg.Style = (Style)Res("LabelErrorMsg_SmallStyle001Ver2");
            errorPanel.Children.Add(LbNetErrorMsg);
            content.Children.Add(errorPanel);

            var listScroll = new ScrollView();
            listScroll.SetBinding(IsVisibleProperty, new Binding("IsVisible", source: Views3));
            Views3.Margin = new Thickness(2);
            Views3.BackgroundColor = (Color)Res("Color_DataView_New_001");
            Views3.SetBinding(IsEnabledProperty, TimerEnabledBinding());
            Views3.SetValue(AutoHeightOneCollectionView.IsFooterVisibleProperty, false);
            Views3.SetBinding(IsVisibleProperty, new Binding("DataView.ItemsSource", converter: (IValueConverter)Res("ItemsNullOrEmptyToBoolConv"), source: RelativeBindingSource.Self));
            Views3.TitleColor = (Color)Res("Color_Dark_All_BackgroundColor");
            listScroll.Content = Views3;
            content.Children.Add(listScroll);

            Content = new ScrollView { Content = content };
        }
    }
}
