/*
 * Shows stations or traffic snapshot images both as map pins and as rows in a list, and keeps the
 * two views in step. Subclasses supply the device height, the shared map form, a timer and GPS
 * cancelling; the constructor sets UseLocation and then asks the subclass to build the map form.
 * Helpers build collapsed ExpanderView2/ExpanderView3 rows and ViewCells whose BindingContext is
 * the item list, fill in each item's Index and Title before display, and size the grid row and
 * scroll view that hold the list. Map taps go through OnMapInfoBase to select the matching list
 * item, and SelectPin recentres the map through the static SNearbyMap, which must be set before it
 * runs.
 */
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using MapsuiMauiLibs.Maps;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Point = Microsoft.Maui.Graphics.Point;
using Mapsui.Tiling;
using EvroLio.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using Mapsui.UI.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui;
using System;
using System.Diagnostics.CodeAnalysis;
using ControlExLibs.ControlEx.Views;

namespace TrafficMapLibs.MapLibs.Views;

public abstract class MapMasterPageBase : ContentPage
{
    /// <summary>
    /// Backing field for ColorViews1Row; every expander built below copies this colour when it is
    /// created, so changing it later does not recolour expanders that already exist.
    /// </summary>
    private Color colorViews1Row = Color.FromArgb("#FF013a63");

    // pleae implement it yourself
    protected abstract void CreateSNearbyMapForms();

    // pleae implement it yourself
    protected abstract double AppDeviceParamsHeight { get; }

    // pleae implement it yourself
    protected abstract IRtsControl RtsCtrl { get; }

    // pleae implement it yourself
    protected abstract void GpsXFsCancelProcess();

    // pleae implement it yourself
    protected abstract void ReCreateTimer(Action timerTick);

    // common property
    protected bool UseLocation { get; private set; } = true;

    // common property
    protected int IndexMapResolutions { get; set; } = 18; // default

    // common property
    protected IList<Station> StationItemList { get; set; } = new List<Station>();

    // common property
    protected double HeightPercent { get; } = 50; // default

    // common property
    protected double ExpandViewLabelFontSizeDev { get; } = 2; // default

    // common property
    protected double ExpandViewTitleFontSizeDev { get; } = 2; // default

    // common property
    protected double Views1Height { get; set; } = 300; // default

    public Color ColorViews1Row
    {
        get { return colorViews1Row; }
        set { colorViews1Row = value; }
    }

    /// <summary>
    /// UseLocation ends up true only on Android and only when the argument is true; every other
    /// platform gets false. CreateSNearbyMapForms runs inside the base constructor, before the
    /// derived class's constructor body, so it can rely only on the derived class's field
    /// initializers. Any exception from the platform check or the factory is swallowed, so the page
    /// is always constructed.
    /// </summary>
    public MapMasterPageBase(bool androidUseLocation)
    {
        try
        {
            if (AppHelper.Platforms.Android) UseLocation = androidUseLocation;
            else UseLocation = false;

            CreateSNearbyMapForms();
        }
        catch { }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    /// <summary>
    /// Sets Views1Height to HeightPercent percent of the device height, e.g. 800 / 100 = 8, times
    /// 50 = 400. It then resizes the grid's second row for the current open state. A NaN or
    /// non-positive device height leaves Views1Height at its old value (300 by default) and leaves
    /// the grid untouched.
    /// </summary>
    protected void SetHeightPercent(Grid RootGrid, ExpandButtonSet expandButton)
    {
        if (!double.IsNaN(AppDeviceParamsHeight) && AppDeviceParamsHeight > 0)
        {
            double height = AppDeviceParamsHeight / 100;
            if (height > 0)
            {
                Views1Height = height * HeightPercent;
                SetRootGrid(RootGrid, expandButton.IsOpen);
            }
        }
    }

    protected static bool UsePopAsync { get { return false; } }
    /// <summary>
    /// Shared by every page of this type; SelectPin dereferences it, so it must be assigned,
    /// normally by CreateSNearbyMapForms, before a pin is selected.
    /// </summary>
    public static SNearbyMapForms SNearbyMap { get; protected set; } = null;
    /// <summary>
    /// The reset is posted to the UI thread, so SNearbyMap may still be non-null right after this
    /// returns.
    /// </summary>
    protected static void DestorySNearbyMap()
    {
        SRunBase.UIMainThread(() =>
        {
            SNearbyMap = null;
        });
    }

    protected double _Width { get; set; } = 0;
    protected double _Height { get; set; } = 0;


    #region expander body

    // 可以指定HeaderTapped事件
    protected ExpanderView3 CreateItemTemplate(ContentView expanderBodyTemplateView,
                                               string resFontSize,
                                               string nameofTitleIndex, string nameofTitle,
                                               EventHandler expanderHeaderTapped,
                                               EventHandler<TappedEventArgs> expanderBodyTapped,
                                               string resImage_ArrowUp = "Image_ArrowUp",
                                               string resImage_ArrowDown = "Image_ArrowDown",
                                               int tappedNumberOfTapsRequired = 1)
    {
        // Builds a collapsed ExpanderView3 whose header uses ColorViews1Row and the default title
        // font size. The two arrow resource names are stored on the expander, and
        // expanderHeaderTapped is attached to its HeaderTapped event.
        ExpanderView3 expanderView = new ExpanderView3
        {
            HeaderColor = ColorViews1Row
        };

        expanderView.IsExpanded = false;
        expanderView.HeaderFontSize = SRunBase.SetFontSizeDefault(ExpandViewTitleFontSizeDev);
        expanderView.Image_ArrowUp = resImage_ArrowUp;
        expanderView.Image_ArrowDown = resImage_ArrowDown;

        // The template hands back the single supplied body view, not a fresh one. The body tap
        // recognizer is added when the template is run, not when the expander is built.
        expanderView.BodyViewTemplate = new DataTemplate(() =>
        {
            TapGestureRecognizer tgr = UIHelper.CreateTapGestureRecognizer(expanderBodyTapped, tappedNumberOfTapsRequired);
            expanderBodyTemplateView.GestureRecognizers.Add(tgr);
            return expanderBodyTemplateView;
        });

        ExpanderView3 result = expanderView;
        // An idiom-specific size from the resource dictionary replaces the default header font
        // only when it is positive; a zero or negative lookup keeps the size from
        // ExpandViewTitleFontSizeDev.
        double resFontSizeOnIdiom = ResourcesReseterBase.GetResourceDictionaryOnIdiomDouble(resFontSize);
        if (resFontSizeOnIdiom > 0) result.HeaderFontSize = resFontSizeOnIdiom;
        result.HeaderTapped += expanderHeaderTapped;
        return result;
    }

    /// <summary>
    /// A plain collapsed ExpanderView3 whose body is the given view; no arrow images and no tap
    /// handlers are set.
    /// </summary>
    protected ExpanderView3 CreateExpanderView3(View view)
    {
        ExpanderView3 expanderView = new ExpanderView3
        {
            HeaderColor = ColorViews1Row
        };

        expanderView.IsExpanded = false;
        expanderView.HeaderFontSize = SRunBase.SetFontSizeDefault(ExpandViewTitleFontSizeDev);

        expanderView.BodyViewTemplate = new DataTemplate(() =>
        {
            return view;
        });

        return expanderView;
    }

    /// <summary>
    /// Each overload makes the list itself the BindingContext, so bindings inside the view resolve
    /// against the whole list rather than against one item.
    /// </summary>
    protected static void SetBindingExpanderView(View view, IList<Station> list)
    {
        view.BindingContext = list;
    }

    protected static void SetBindingExpanderView(View view, IList<TrafficSnapshotImage> list)
    {
        view.BindingContext = list;
    }

    protected static void SetBindingExpanderView(ExpanderView2 view, IList<Station> list)
    {
        view.BindingContext = list;
    }

    protected static void SetBindingExpanderView(ExpanderView2 view, IList<TrafficSnapshotImage> list)
    {
        view.BindingContext = list;
    }

    protected static void SetBindingExpanderView(ViewCell view, IList<Station> list)
    {
        view.BindingContext = list;
    }

    protected static void SetBindingExpanderView(ViewCell view, IList<TrafficSnapshotImage> list)
    {
        view.BindingContext = list;
    }

    /// <summary>
    /// Collapsed ExpanderView2 coloured with ColorViews1Row; unlike the overload below it never
    /// calls Init, so no title names or arrow images are set.
    /// </summary>
    protected ExpanderView2 CreateExpanderView2(View view)
    {
        ExpanderView2 expanderView = new ExpanderView2
        {
            LayoutColor = ColorViews1Row
        };

        expanderView.IsExpanded = false;
        expanderView.TitleFontSize = SRunBase.SetFontSizeDefault(ExpandViewTitleFontSizeDev);

        expanderView.BodyViewTemplate = new DataTemplate(() =>
        {
            return view;
        });

        return expanderView;
    }

    protected ExpanderView2 CreateExpanderView2(View view,
                                                string nameofLabelTitleIndex, string nameofLabelTitle,
                                                string resImage_ArrowUp,
                                                string resImage_ArrowDown)
    {
        ExpanderView2 expanderView = new ExpanderView2
        {
            LayoutColor = ColorViews1Row
        };

        expanderView.IsExpanded = false;
        expanderView.TitleFontSize = SRunBase.SetFontSizeDefault(ExpandViewTitleFontSizeDev);

        expanderView.BodyViewTemplate = new DataTemplate(() =>
        {
            return view;
        });

        // Init runs after the body template is set, passing the title binding names and the arrow
        // image resource names.
        expanderView.Init(nameofLabelTitleIndex, nameofLabelTitle, resImage_ArrowUp, resImage_ArrowDown);

        return expanderView;
    }


    // 可以指定Tapped, HeaderTapped事件
    protected ViewCell CreateViewCell(View view,
                                      IList<Station> list,
                                      EventHandler tapped,
                                      EventHandler headerTapped)
    {
        // Wraps the expander in a ViewCell and binds the list to the cell, so the expander inside
        // inherits the list as its BindingContext. Header taps go to headerTapped and taps on the
        // whole cell go to tapped.
        ExpanderView2 expanderView = CreateExpanderView2(view);
        expanderView.HeaderTapped += headerTapped;
        ViewCell viewCell = new ViewCell {
            View = expanderView
        };

        SetBindingExpanderView(viewCell, list);
        viewCell.Tapped += tapped;
        return viewCell;
    }

    protected ViewCell CreateViewCell(View view,
                                      IList<TrafficSnapshotImage> list,
                                      EventHandler tapped,
                                      EventHandler headerTapped)
    {
        ExpanderView2 expanderView = CreateExpanderView2(view);
        expanderView.HeaderTapped += headerTapped;
        ViewCell viewCell = new ViewCell
        {
            View = expanderView
        };

        SetBindingExpanderView(viewCell, list);
        viewCell.Tapped += tapped;
        return viewCell;
    }

    // 可以指定Tapped, HeaderTapped事件
    protected ViewCell CreateViewCell(View view,
                                      string nameofLabelTitleIndex, string nameofLabelTitle,
                                      string resImage_ArrowUp, string resImage_ArrowDown, 
                                      IList<Station> list,
                                      EventHandler tapped,
                                      EventHandler headerTapped)
    {
        // Same as the shorter overload, but the expander is built through the Init-calling
        // CreateExpanderView2, so it carries title bindings and arrow images.
        ExpanderView2 expanderView = CreateExpanderView2(view, nameofLabelTitleIndex, nameofLabelTitle, resImage_ArrowUp, resImage_ArrowDown);
        expanderView.HeaderTapped += headerTapped;
        ViewCell viewCell = new ViewCell
        {
            View = expanderView
        };

        SetBindingExpanderView(viewCell, list);
        viewCell.Tapped += tapped;
        return viewCell;
    }

    protected ViewCell CreateViewCell(View view,
                                      string nameofLabelTitleIndex, string nameofLabelTitle,
                                      string resImage_ArrowUp, string resImage_ArrowDown, 
                                      IList<TrafficSnapshotImage> list,
                                      EventHandler tapped,
                                      EventHandler headerTapped)
    {
        ExpanderView2 expanderView = CreateExpanderView2(view, nameofLabelTitleIndex, nameofLabelTitle, resImage_ArrowUp, resImage_ArrowDown);
        expanderView.HeaderTapped += headerTapped;
        ViewCell viewCell = new ViewCell
        {
            View = expanderView
        };

        SetBindingExpanderView(viewCell, list);
        viewCell.Tapped += tapped;
        return viewCell;
    }

    // map map clicked and set listView selected Item
    protected static void OnMapInfoBase(object sender, MapsuiInfoEventArgs e, CollectionView Views1)
    {
        // A tapped station pin is matched to a list item by its Index string, and a tapped image
        // pin by reference. StationValue wins when both are set. Nothing is selected when
        // ItemsSource is not a list of the matching type or when no item matches. Any exception is
        // swallowed.
        try
        {
            // 點 map 圖釘時, 取得 mapView_MapInfo 中的 StationValue.Index
            if (e.StationValue != null)
            {
                if (Views1.ItemsSource is IList<Station> Stations)
                {
                    foreach (Station item in Stations)
                    {
                        if (item.Index == e.StationValue.Index)
                        {
                            Views1.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
            // 點 map 圖釘時, 取得 mapView_MapInfo 中的 TrafficImage
            // 選擇 ListView的項目
            else if (e.TrafficImage != null)
            {
                if (Views1.ItemsSource is IList<TrafficSnapshotImage> TrafficImages)
                {
                    foreach (TrafficSnapshotImage item in TrafficImages)
                    {
                        // The cast to object forces reference comparison, so only the very same
                        // image instance that is in the list is selected.
                        if ((object)item == e.TrafficImage)
                        {
                            Views1.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }
        catch { }
    }

    // map map clicked and set listView selected Item
    protected static void OnMapInfoBase(object sender, MapsuiInfoEventArgs e, ListView Views1)
    {
        // Same matching as the CollectionView overload, applied to a ListView.
        try
        {
            // 點 map 圖釘時, 取得 mapView_MapInfo 中的 StationValue.Index
            if (e.StationValue != null)
            {
                if (Views1.ItemsSource is IList<Station> Stations)
                {
                    foreach (Station item in Stations)
                    {
                        if (item.Index == e.StationValue.Index)
                        {
                            Views1.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
            // 點 map 圖釘時, 取得 mapView_MapInfo 中的 TrafficImage
            // 選擇 ListView的項目
            else if (e.TrafficImage != null)
            {
                if (Views1.ItemsSource is IList<TrafficSnapshotImage> TrafficImages)
                {
                    foreach (TrafficSnapshotImage item in TrafficImages)
                    {
                        if ((object)item == e.TrafficImage)
                        {
                            Views1.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }
        catch { }
    }

    // list item clicked and update selected Item
    protected static void ClickMapSelectListViewItem(object stationOrTsi, ListView Views1)
    {
        // Returns at once. The lookup runs later on the UI thread, and the SelectedItem assignment
        // is awaited through a further UIAsync. Awaiting Task.WhenAny on one task waits for it to
        // finish but does not rethrow its exception, so failures inside are not passed to the
        // caller.
        SRunBase.UIMainThread(async () =>
        {
            await Task.WhenAny(SRunBase.UIAsync(async () =>
            { 
                // A Station is matched by Index, as in OnMapInfoBase; any other object falls
                // through to the TrafficSnapshotImage branch.
                HKTrafficFaceLibs.FaceLibs.Station item1 = stationOrTsi as HKTrafficFaceLibs.FaceLibs.Station;
                if (item1 != null)
                {
                    if (Views1.ItemsSource is IList<Station> Stations)
                    {
                        foreach (Station item in Stations)
                        {
                            if (item.Index == item1.Index)
                            {
                                await Task.WhenAny(SRunBase.UIAsync(() =>
                                {
                                    Views1.SelectedItem = item;
                                }));
                                break;
                            }

                        }
                    }
                }
                else
                {
                    TrafficSnapshotImage item2 = stationOrTsi as TrafficSnapshotImage;
                    if (item2 != null)
                    {
                        if (Views1.ItemsSource is IList<TrafficSnapshotImage> TrafficImages)
                        {
                            foreach (TrafficSnapshotImage item in TrafficImages)
                            {
                                // Reference match, as in OnMapInfoBase: only the same instance is
                                // selected.
                                if ((object)item == item2)
                                {
                                    await Task.WhenAny(SRunBase.UIAsync(() =>
                                    {
                                        Views1.SelectedItem = item;
                                    }));
                                    break;
                                }

                            }
                        }
                    }
                }
            }));
        });
    }

    // list item clicked and update selected Item
    protected static void ClickMapSelectListViewItem(object stationOrTsi, CollectionView Views1)
    {
        // Same deferred lookup and selection as the ListView overload, applied to a
        // CollectionView.
        SRunBase.UIMainThread(async () =>
        {
            await Task.WhenAny(SRunBase.UIAsync(async () =>
            {
                HKTrafficFaceLibs.FaceLibs.Station item1 = stationOrTsi as HKTrafficFaceLibs.FaceLibs.Station;
                if (item1 != null)
                {
                    if (Views1.ItemsSource is IList<Station> Stations)
                    {
                        foreach (Station item in Stations)
                        {
                            if (item.Index == item1.Index)
                            {
                                await Task.WhenAny(SRunBase.UIAsync(() =>
                                {
                                    Views1.SelectedItem = item;
                                }));
                                break;
                            }
                        }
                    }
                }
                else
                {
                    TrafficSnapshotImage item2 = stationOrTsi as TrafficSnapshotImage;
                    if (item2 != null)
                    {
                        if (Views1.ItemsSource is IList<TrafficSnapshotImage> TrafficImages)
                        {
                            foreach (TrafficSnapshotImage item in TrafficImages)
                            {
                                if ((object)item == item2)
                                {
                                    await Task.WhenAny(SRunBase.UIAsync(() =>
                                    {
                                        Views1.SelectedItem = item;
                                    }));
                                    break;
                                }
                            }
                        }
                    }
                }
            }));
        });
    }

    /// <summary>
    /// A non-positive height gives an Auto row and anything else a fixed row, e.g. 0 gives Auto and
    /// 300 gives a 300-unit row.
    /// </summary>
    private static RowDefinition CreateViews1Height(double height)
    {
        return height <= 0 ? new RowDefinition { Height = GridLength.Auto } : new RowDefinition { Height = new GridLength(height) };
    }

    /// <summary>
    /// Replaces the grid's second row, so the grid needs at least two RowDefinitions; otherwise
    /// nothing changes. Because Views1Height is checked to be positive and the closed heights are
    /// positive constants, CreateViews1Height never produces an Auto row from here.
    /// </summary>
    protected void SetRootGrid(Grid RootGrid, bool isOpen)
    {
        if (double.IsNaN(Views1Height) || Views1Height <= 0) return;

        if (RootGrid.RowDefinitions == null) return;
        if (RootGrid.RowDefinitions.Count < 2) return;

        if (isOpen)
        {
            double isOpen_true = Views1Height;
            // When open, the row is Views1Height tall, with 40 added on a watch, e.g. 300 becomes
            // 340.
            if (AppHelper.Idioms.Watch) isOpen_true = Views1Height + 40;
            RootGrid.RowDefinitions[1] = CreateViews1Height(isOpen_true);
        }
        else
        {
            // When closed, the row is 50 by default, 30 on a watch and 40 on a phone; the phone
            // check comes last, so it decides if both idioms report true.
            double isOpen_false = 50;
            if (AppHelper.Idioms.Watch) isOpen_false = 30;
            if (AppHelper.Idioms.Phone) isOpen_false = 40;
            RootGrid.RowDefinitions[1] = CreateViews1Height(isOpen_false);
        }
    }

    /// <summary>
    /// Fills in display fields in place; a null or empty list returns at once. The counter rises
    /// for every item, so a blank Index becomes the item's 1-based position, e.g. indexes "A",
    /// blank, blank become "A", "2", "3". Blank Address and Description become empty strings.
    /// TitleIndex copies the final Index and Title copies the Address.
    /// </summary>
    protected static void Correct(IList<Station> stations)
    {
        if (CollectionHelper.IsNullOrEmpty(stations)) return;

        int num = 1;

        foreach (Station item in stations)
        {
            string text;
            if (!string.IsNullOrWhiteSpace(item.Index))
            {
                text = new string(item.Index ?? "");
            }
            else
            {
                text = num.ToString();
                item.Index = text;
            }

            if (string.IsNullOrWhiteSpace(item.Address))
            {
                item.Address = string.Empty;
            }

            if (string.IsNullOrWhiteSpace(item.Description))
            {
                item.Description = string.Empty;
            }

            item.TitleIndex = text;
            item.Title = new string(item.Address ?? "");

            num++;
        }
    }

    /// <summary>
    /// Only items whose SplitedDescription is not blank get a Title and TitleIndex and use up a
    /// number. E.g. for three items with blank Index whose split descriptions are blank, "x", "y",
    /// the second and third get Index "1" and "2", and the first keeps its old Index and Title. A
    /// blank Description is turned into an empty string first, for every item.
    /// </summary>
    public static void Correct(IList<TrafficSnapshotImage> list)
    {
        int num = 1;

        foreach (TrafficSnapshotImage item in list)
        {
            if (string.IsNullOrWhiteSpace(item.Description))
            {
                item.Description = string.Empty;
            }

            string test = new string(item.SplitedDescription ?? "");
            if (!string.IsNullOrWhiteSpace(test))
            {
                string text;
                if (!string.IsNullOrWhiteSpace(item.Index))
                {
                    text = new string(item.Index ?? "");
                }
                else
                {
                    text = num.ToString();
                    item.Index = text;
                }

                item.TitleIndex = text;
                item.Title = new string(test ?? "");

                num++;
            }
        }
    }

    /// <summary>
    /// Puts the item's Index on the pin label, on the UI thread. An empty Index, or an object that
    /// is neither a Station nor a TrafficSnapshotImage, leaves the label text as it was. The
    /// WhenAny wrapper means an exception inside is not rethrown here.
    /// </summary>
    protected static async Task SetLabelPinText(object src, Label lb)
    {
        await Task.WhenAny(SRunBase.UIAsync(() =>
        {
            Station item = src as HKTrafficFaceLibs.FaceLibs.Station;
            if (item != null)
            {
                if (!string.IsNullOrEmpty(item.Index))
                {
                    lb.Text = item.Index.ToString();
                }
            }
            else
            {
                TrafficSnapshotImage item1 = src as HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs.TrafficSnapshotImage;
                if (item1 != null)
                {
                    if (!string.IsNullOrEmpty(item1.Index))
                    {
                        lb.Text = item1.Index.ToString();
                    }
                }
            }
        }));
    }

    /// <summary>
    /// Negative heights, such as the -1 MAUI reports for a view not yet laid out, become 0;
    /// anything else goes through SRunBase.FormatUnit with the given unit.
    /// </summary>
    protected static double SureHeight(double height, int unit = 0)
    {
        if (height < 0) { return 0; }
        return SRunBase.FormatUnit(height, unit);
    }

    /// <summary>
    /// Fixed vertical offset: 70 on a watch, 90 on every other idiom.
    /// </summary>
    protected static double OffsetHeight()
    {
        if (AppHelper.Idioms.Watch) return 70;
        return 90;
    }

    /// <summary>
    /// Adds up the heights of the ExpanderView2 elements found in itemsView, subtracting 13 for
    /// each expanded one, then adds the expand button, pin label and zoom slider heights. The stack
    /// layout also gets the offset. E.g. expanders of 100 and 120 with one expanded, button 40,
    /// label 20, slider 30 and offset 50 give a stack of 220+40+20+30+50-13 = 347 and a scroll view
    /// of 297, taking SureHeight to return those heights unchanged. If itemsView has no elements,
    /// nothing is changed.
    /// </summary>
    protected static void SetScrollViewHeight(ItemsView itemsView, View scrollView, View stackLayout, View expandButton, View labelPin, View sldMapZoomSize, double offset = 50, View Img = null)
    {
        double testHeight = 0;
        double expanderBodyHeight = 0;
        IEnumerable<Element> Views1 = UIHelper.GetViews(itemsView);
        if (!CollectionHelper.IsNullOrEmpty(Views1))
        {
            double expandButtonHeight = SureHeight(expandButton.Height);

            double labelPinHeight = SureHeight(labelPin.Height);
            double sldMapZoomSizeHeight = SureHeight(sldMapZoomSize.Height);

            if (AppHelper.Idioms.Watch && Img != null)
            {
                double heightImg = SureHeight(Img.Height);
            }

            foreach (Element item in Views1)
            {
                ExpanderView2 expanderView = item as ExpanderView2;
                if (expanderView != null)
                {
                    if (expanderView.IsExpanded)
                    {
                        expanderBodyHeight += SureHeight(13, 0);
                    }

                    // Expander heights pass through SureHeight with unit 2, while the other
                    // heights use unit 0.
                    testHeight += SureHeight(expanderView.Height, 2);
                }
            }

            if (testHeight > 0)
            {
                stackLayout.HeightRequest = testHeight + expandButtonHeight + labelPinHeight + sldMapZoomSizeHeight + SureHeight(offset) - expanderBodyHeight;

                double height = testHeight + expandButtonHeight + labelPinHeight + sldMapZoomSizeHeight - expanderBodyHeight;
                scrollView.HeightRequest = height;
            }
            else
            {
                // -1 is MAUI's unset HeightRequest, so both views go back to their natural size
                // when the expanders have no measured height.
                scrollView.HeightRequest = stackLayout.HeightRequest = -1;
            }
        }
    }

    protected static void SetScrollViewHeight(ItemsView<Cell> itemsView, View scrollView, View stackLayout, View expandButton, View labelPin, View sldMapZoomSize, double offset = 50, View Img = null)
    {
    }

    /// <summary>
    /// A null ItemsSource, or any source that is not a Station or TrafficSnapshotImage list, counts
    /// as empty. The image check runs second, so it decides for a source that matches both types.
    /// </summary>
    protected static bool IsNullOrEmptyViews1ItemsSource(CollectionView Views1)
    {
        int classLevel = -1;
        if (Views1.ItemsSource is IList<Station>) classLevel = 0;
        if (Views1.ItemsSource is IList<TrafficSnapshotImage>) classLevel = 1;

        if (classLevel < 0) return true;
        else if (classLevel == 0)
        {
            IList<Station> Stations = Views1.ItemsSource as IList<Station>;
            return Stations is null || CollectionHelper.IsNullOrEmpty(Stations);
        }
        else
        {
            IList<TrafficSnapshotImage> TrafficImages = Views1.ItemsSource as IList<TrafficSnapshotImage>;
            return TrafficImages is null || CollectionHelper.IsNullOrEmpty(TrafficImages);
        }
    }

    /// <summary>
    /// Same rules as the CollectionView overload, for a ListView.
    /// </summary>
    protected static bool IsNullOrEmptyViews1ItemsSource(ListView Views1)
    {
        int classLevel = -1;
        if (Views1.ItemsSource is IList<Station>) classLevel = 0;
        if (Views1.ItemsSource is IList<TrafficSnapshotImage>) classLevel = 1;

        if (classLevel < 0) return true;
        else if (classLevel == 0)
        {
            IList<Station> Stations = Views1.ItemsSource as IList<Station>;
            return Stations is null || CollectionHelper.IsNullOrEmpty(Stations);
        }
        else
        {
            IList<TrafficSnapshotImage> TrafficImages = Views1.ItemsSource as IList<TrafficSnapshotImage>;
            return TrafficImages is null || CollectionHelper.IsNullOrEmpty(TrafficImages);
        }
    }
    #endregion

    /// <summary>
    /// Posted to the UI thread; a null mapView is ignored.
    /// </summary>
    protected static void HideCallouts(MapView mapView)
    {
        SRunBase.UIMainThread(() =>
        {
            mapView?.HideCallouts();
        });
    }

    /// <summary>
    /// Recentres the map on the item's longitude and latitude at the IndexMapResolutions zoom level
    /// (18 by default), through the shared SNearbyMap. The Station and image checks are separate if
    /// statements, not else branches, and a null point from FromLonLat skips the move.
    /// </summary>
    protected void SelectPin(MapView mapView, object stationOrTsi)
    {
        SRunBase.UIMainThread(() =>
        {
            HKTrafficFaceLibs.FaceLibs.Station item1 = stationOrTsi as HKTrafficFaceLibs.FaceLibs.Station;
            if (item1 != null)
            {
                var point = MapRTBase.FromLonLat(item1.Longitude, item1.Latitude);
                if (point != null)
                {
                    SNearbyMap.MapRt.ToHome(mapView, point, IndexMapResolutions, true);
                }
            }

            TrafficSnapshotImage item2 = stationOrTsi as TrafficSnapshotImage;
            if (item2 != null)
            {
                var point = MapRTBase.FromLonLat(item2.Longitude, item2.Latitude);
                if (point != null)
                {
                    SNearbyMap.MapRt.ToHome(mapView, point, IndexMapResolutions, true);
                }
            }
        });
    }
}
