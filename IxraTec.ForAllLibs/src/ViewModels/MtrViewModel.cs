/*
 * Drives a three-step rail arrival screen: pick a line, then a station on it, then show the
 * arrival entries for both directions at that station. Init fills ItemsSource1 with one item per
 * line. SetItemsSource2Async, or SetItemsSource2Async2 run entirely through UIAsync, matches the
 * chosen line text to MTRLine and fills ItemsSource2 with that line's stations via AddTo.
 * SetItemsSource3Async matches station text against the station enum of the current MTRLine,
 * fetches JSON through Reader and fills ItemsSource3 (up) and ItemsSource4 (down). MTRLine,
 * StrViews2, the three titles, Message1 and IsRunning are shared across these steps, so MTRLine
 * must be set before stations or arrivals are loaded.
 */
using ClassLibs.ClassLib;


using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;

using EvroLio.Utils;

using SRuntime.Runtimes;

using STraffic.STrafficLibs;
using STraffic.STrafficLibs.MtrLibs.MTR;

using IxraTec.ForAllLibs.MtrForAllLibs;

namespace IxraTec.ForAllLibs.ViewModels
{
    /// <summary>
    /// View model for line, station and arrival lists; each bindable property goes through
    /// SetProperty, which the base class provides.
    /// </summary>
    public class MtrViewModel : RunTimeViewModelBase
    {
        /// <summary>
        /// Class name, used as the prefix of the fn label built in SetItemsSource3Async, for
        /// example "MtrViewModel.SetItemsSource3Async ".
        /// </summary>
        private string PN { get; } = nameof(MtrViewModel);
        /// <summary>
        /// Instance helper; AddTo calls its Add to turn a line's station enums into TextItems.
        /// </summary>
        public MtrHelper MtrHpr { get; } = new();
        /// <summary>
        /// Performs the HTTP JSON fetches for ParseEtaUp and ParseEtaDown.
        /// </summary>
        public MtrReader Reader { get; } = new();
        /// <summary>
        /// Get-only with no initializer and no assignment in the constructor, so it stays false; it
        /// is passed to MtrHpr.Add.
        /// </summary>
        public bool IsLog { get; }
        /// <summary>
        /// Passed to MtrHelper.Add when arrival entries are built.
        /// </summary>
        public bool IsSplitTime { get; } = true;
        /// <summary>
        /// Text of the station currently shown; OnUpdateTime reloads arrivals from it, and a blank
        /// value means no station is chosen yet.
        /// </summary>
        private string strViews2 = string.Empty;
        public string StrViews2
        {
            get => strViews2;
            set => SetProperty(ref strViews2, value);
        }
        /// <summary>
        /// Text of the line last passed to a SetItemsSource2 method; it is appended to Title1.
        /// </summary>
        private string strViews1 = string.Empty;
        private string StrViews1
        {
            get => strViews1;
            set => SetProperty(ref strViews1, value);
        }

        /// <summary>
        /// Line currently selected. It is set only when a line's localized name equals the given
        /// text exactly, and it picks the station enum in AddTo and SetItemsSource3Async.
        /// </summary>
        private LineFlags mTRLine;
        public LineFlags MTRLine
        {
            get => mTRLine;
            set => SetProperty(ref mTRLine, value);
        }

        /// <summary>
        /// Supplies network status for NetMessage and the Space separator that is put between a
        /// title and its appended text.
        /// </summary>
        private IRtsControl rtsControl;
        public IRtsControl RtsControl
        {
            get => rtsControl;
            set => SetProperty(ref rtsControl, value);
        }

        /// <summary>
        /// Base class receives the runner, which provides Res for localized text and UIAsync for
        /// running work on the UI.
        /// </summary>
        public MtrViewModel(IRtThisRunner rtThisRunner, IRtsControl rtsControl)
            : base(rtThisRunner)
        {
            RtsControl = rtsControl;
        }

        #region ItemsSources
        /// <summary>
        /// Localized "unable to read data" text, the same string the methods below append to
        /// Message1 directly.
        /// </summary>
        private string CantReadTheData
            => RtThisRunner.Res.Get(BusLang.UnableReadData);

        /// <summary>
        /// Line list: one TextItem per line, with the LineFlags value stored in Tag.
        /// </summary>
        private IList<TextItem>? itemsSource1;
        public IList<TextItem>? ItemsSource1
        {
            get => itemsSource1;
            set => SetProperty(ref itemsSource1, value);
        }
        /// <summary>
        /// Station list for MTRLine, filled by AddTo and de-duplicated before it is assigned.
        /// </summary>
        private IList<TextItem>? itemsSource2;
        public IList<TextItem>? ItemsSource2
        {
            get => itemsSource2;
            set => SetProperty(ref itemsSource2, value);
        }

        /// <summary>
        /// Up-direction arrival entries for the station in StrViews2.
        /// </summary>
        private IList<UIText>? itemsSource3;
        public IList<UIText>? ItemsSource3
        {
            get => itemsSource3;
            set => SetProperty(ref itemsSource3, value);
        }

        /// <summary>
        /// Down-direction arrival entries for the station in StrViews2.
        /// </summary>
        private IList<UIText>? itemsSource4;
        public IList<UIText>? ItemsSource4
        {
            get => itemsSource4;
            set => SetProperty(ref itemsSource4, value);
        }

        /// <summary>
        /// Assigns the backing field, not the property, so SetProperty is not called.
        /// </summary>
        public void ResetItemsSource1()
        {
            itemsSource1 = null;
        }
        public void ResetItemsSource2()
        {
            itemsSource2 = null;
        }
        /// <summary>
        /// Clears both direction lists together, because they always describe the same station.
        /// </summary>
        public void ResetItemsSource3()
        {
            itemsSource3 = null;
            itemsSource4 = null;
        }
        #endregion

        #region public
        #endregion

        #region Init
        /// <summary>
        /// Resets all three titles to their defaults, then loads the line list; uiAction runs only
        /// if that list was actually filled.
        /// </summary>
        public void Init(Action uiAction)
        {
            TitleDefault1();

            TitleDefault2();

            TitleDefault3();

            InitItemsSource1(uiAction);
        }
        #endregion

        #region new
        /// <summary>
        /// Builds ItemsSource1 from all line flags. If the flags are null or empty, it returns with
        /// ItemsSource1 and uiAction untouched; if the conversion yields no items, ItemsSource1
        /// becomes null and uiAction does not run.
        /// </summary>
        private void InitItemsSource1(Action uiAction)
        {
            //Get enum data
            var lineFlags = MtrHelper.GetLineFlags();
            if (lineFlags == null)
            {
                return;
            }
            if (lineFlags.Length <= 0)
            {
                return;
            }

            var lineFlagsTextItems = MtrHelper.LineFlagsToTextItemList(
                false,
                lineFlags, RtThisRunner.Res);
            if (CollectionHelper.IsNullOrEmpty(lineFlagsTextItems))
            {
                ItemsSource1 = null;
                return;
            }
            // Copied into a new List so the bound list is not the one the helper returned.
            ItemsSource1 = new List<TextItem>(lineFlagsTextItems);
            uiAction.Invoke();
        }

        /// <summary>
        /// Sets Title1 to the localized "Line" word plus a colon. Either branch leaves Title1 equal
        /// to that default; the comparison only skips the assignment when it already matches.
        /// </summary>
        public void TitleDefault1()
        {
            string defTitle1 = string.Concat(
               RtThisRunner.Res.Get(BusLang.Line),
               ':'.ToString());
            if (string.IsNullOrWhiteSpace(Title1))
            {
                Title1 = defTitle1;
            }
            else
            {
                if (defTitle1 != Title1)
                {
                    Title1 = defTitle1;
                }
            }
        }

        /// <summary>
        /// Builds the localized "Terminus" word plus a colon. The declaration assigns Title2 at the
        /// same time, so the checks that follow find it already equal.
        /// </summary>
        public void TitleDefault2()
        {
            string defTitle2 = Title2 = string.Concat(
               RtThisRunner.Res.Get(BusLang.Terminus),
               ':'.ToString());

            if (string.IsNullOrWhiteSpace(Title2))
            {
                Title2 = defTitle2;
            }
            else
            {
                if (defTitle2 != Title2)
                {
                    Title2 = defTitle2;
                }
            }
        }

        /// <summary>
        /// Sets Title3 to the localized "Station" word plus a colon, by the same pattern as
        /// TitleDefault1.
        /// </summary>
        public void TitleDefault3()
        {
            string defTitle3 = string.Concat(
               RtThisRunner.Res.Get(BusLang.Station),
               ':'.ToString());
            if (string.IsNullOrWhiteSpace(Title3))
            {
                Title3 = defTitle3;
            }
            else
            {
                if (defTitle3 != Title3)
                {
                    Title3 = defTitle3;
                }
            }
        }

        public void MessageDefault1()
        {
            Message1 = string.Empty;
        }

        /// <summary>
        /// Finds the line item whose localized name equals that of lflags, comparing Res.Get
        /// strings rather than enum values. It returns null when nothing matches. ItemsSource1 must
        /// have been filled by Init first, since foreach over a null list throws.
        /// </summary>
        public TextItem? GetTextItemFromLineFlags(LineFlags lflags)
        {
            TextItem? result = null;
            foreach (var item in ItemsSource1)
            {
                LineFlags lf;
                var obj = item.Tag;
                if (obj is LineFlags)
                {
                    lf = (LineFlags)obj;
                    var s1 = RtThisRunner.Res.Get(lflags);
                    var s2 = RtThisRunner.Res.Get(lf);
                    if (s1 == s2)
                    {
                        result = item;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same steps as SetItemsSource2Async, but the whole body runs inside one UIAsync call and
        /// there is no completion callback.
        /// </summary>
        public async Task SetItemsSource2Async2(
            string text,
            MethodTypeSearchFlags MethodType)
        {
            await Task.WhenAny(RtThisRunner.UIAsync(async () =>
           {
               #region UIAsync

               //Clear
               await Task.WhenAny(ClearViewsAsync(false, true, true));
               await Task.WhenAny(ClearMsgAsync(msg2: true, msg3: true));

               StrViews2 = string.Empty;

               StrViews1 = text;

               MessageDefault1();

               TitleDefault1();

               TitleDefault2();

               TitleDefault3();

               NetMessage = RtsControl.IsNetConnected();
               // A return here leaves only the UIAsync lambda; it still happens before IsRunning
               // is set.
               if (string.IsNullOrWhiteSpace(text))
               {
                   Message1 = RTRunner.AppendNewLine(Message1)
                       + RtThisRunner.Res.Get(BusLang.UnableReadData);
                   return;
               }

               await Task.WhenAny(RtThisRunner.UIAsync(() =>
               {
                   IsRunning = true;

                   #region

                   // Runs just after TitleDefault1, so Title1 becomes the default "Line:" text,
                   // then RtsControl.Space, then the line text.
                   Title1 += RtsControl.Space + StrViews1;

                   #endregion
               }));

               //Begin
               var items = new List<TextItem>();
               await Task.WhenAny(RtThisRunner.UIAsync(() =>
               {
                   switch (MethodType)
                   {
                       case MethodTypeSearchFlags.All:
                       case MethodTypeSearchFlags.UID:
                       case MethodTypeSearchFlags.Without:
                           if (string.IsNullOrWhiteSpace(text))
                           {
                               Message1 = RTRunner.AppendNewLine(Message1)
                                   + RtThisRunner.Res.Get(BusLang.UnableReadData);
                               break;
                           }

                           var arr = MtrHelper.GetLineFlags();
                           if (arr == null)
                           {
                               Message1 = RTRunner.AppendNewLine(Message1)
                                   + RtThisRunner.Res.Get(BusLang.UnableReadData);
                               break;
                           }
                           if (arr.Length <= 0)
                           {
                               Message1 = RTRunner.AppendNewLine(Message1)
                                   + RtThisRunner.Res.Get(BusLang.UnableReadData);
                               break;
                           }
                           // If no line's localized name equals text, MTRLine keeps its previous
                           // value, and AddTo below lists the stations of that previous line.
                           foreach (var obj in arr)
                           {
                               if (obj is LineFlags)
                               {
                                   var lf = (LineFlags)obj;
                                   if (text == RtThisRunner.Res.Get(lf))
                                   {
                                       MTRLine = lf;
                                       break;
                                   }
                               }
                           }
                           AddTo(items);
                           break;
                       case MethodTypeSearchFlags.LevenshteinDistance:
                           break;
                       case MethodTypeSearchFlags.Default:
                           break;
                       case MethodTypeSearchFlags.Unknown:
                           break;
                       default:
                           break;
                   }
               }));
               await Task.WhenAny(RtThisRunner.UIAsync(() =>
               {
                   if (CollectionHelper.IsNullOrEmpty(items))
                   {
                       ResetItemsSource2();

                       Message1 = RTRunner.AppendNewLine(Message1)
                          + RtThisRunner.Res.Get(BusLang.UnableReadData);
                       return;
                   }
                   // Distinct relies on TextItem's own equality to drop repeated stations.
                   var items2 = new List<TextItem>(items.Distinct().ToList());
                   ItemsSource2 = items2;
               }));

               await Task.WhenAny(RtThisRunner.UIAsync(() =>
               {
                   #region UIAsync

                   IsRunning = false;

                   #endregion
               }));
               #endregion
           }));
        }
        /// <summary>
        /// Loads the stations of the line named by text. It clears the station and arrival lists
        /// and Titles 2 and 3, resets Message1 and the titles, sets MTRLine from text, then fills
        /// ItemsSource2. Blank text only appends the unable-read message and returns before
        /// IsRunning is set. uiAction runs after the list step whether or not stations were found.
        /// </summary>
        public async Task SetItemsSource2Async(
            string text,
            MethodTypeSearchFlags MethodType,
            Action uiAction)
        {
            // WhenAny waits for the clearing to finish without rethrowing if it faults.
            await Task.WhenAny(ClearViewsAsync(false, true, true));
            await Task.WhenAny(ClearMsgAsync(msg2: true, msg3: true));

            StrViews2 = string.Empty;

            StrViews1 = text;

            MessageDefault1();

            TitleDefault1();

            TitleDefault2();

            TitleDefault3();

            NetMessage = RtsControl.IsNetConnected();
            if (string.IsNullOrWhiteSpace(text))
            {
                Message1 = RTRunner.AppendNewLine(Message1)
                    + RtThisRunner.Res.Get(BusLang.UnableReadData);
                return;
            }



            // With Title1 just reset to its default, this gives for example "Line:" followed by
            // RtsControl.Space and the text the user chose.
            await Task.WhenAny(RtThisRunner.UIAsync(() =>
            {
                IsRunning = true;

                #region

                Title1 += RtsControl.Space + StrViews1;

                #endregion
            }));


            //Begin
            var items = new List<TextItem>();
            // Only All, UID and Without look up a line and add stations; every other search type
            // leaves items empty, which leads to the unable-read message below.
            await Task.WhenAny(RtThisRunner.UIAsync(() =>
            {
                switch (MethodType)
                {
                    case MethodTypeSearchFlags.All:
                    case MethodTypeSearchFlags.UID:
                    case MethodTypeSearchFlags.Without:
                        if (string.IsNullOrWhiteSpace(text))
                        {
                            Message1 = RTRunner.AppendNewLine(Message1)
                                + RtThisRunner.Res.Get(BusLang.UnableReadData);
                            break;
                        }

                        // Each line's localized name is compared with text for an exact match; the
                        // first match wins.
                        var arr = MtrHelper.GetLineFlags();
                        if (arr == null)
                        {
                            Message1 = RTRunner.AppendNewLine(Message1)
                                + RtThisRunner.Res.Get(BusLang.UnableReadData);
                            break;
                        }
                        if (arr.Length <= 0)
                        {
                            Message1 = RTRunner.AppendNewLine(Message1)
                                + RtThisRunner.Res.Get(BusLang.UnableReadData);
                            break;
                        }
                        foreach (var obj in arr)
                        {
                            if (obj is LineFlags)
                            {
                                var lf = (LineFlags)obj;
                                if (text == RtThisRunner.Res.Get(lf))
                                {
                                    MTRLine = lf;
                                    break;
                                }
                            }
                        }
                        // AddTo appends nothing and adds the unable-read message when MTRLine is
                        // still None.
                        AddTo(items);
                        break;
                    case MethodTypeSearchFlags.LevenshteinDistance:
                        break;
                    case MethodTypeSearchFlags.Default:
                        break;
                    case MethodTypeSearchFlags.Unknown:
                        break;
                    default:
                        break;
                }
            }));
            // An empty result clears the station list and reports failure; otherwise the
            // de-duplicated copy becomes ItemsSource2.
            await Task.WhenAny(RtThisRunner.UIAsync(() =>
            {
                if (CollectionHelper.IsNullOrEmpty(items))
                {
                    ResetItemsSource2();

                    Message1 = RTRunner.AppendNewLine(Message1)
                       + RtThisRunner.Res.Get(BusLang.UnableReadData);
                    return;
                }
                var items2 = new List<TextItem>(items.Distinct().ToList());
                ItemsSource2 = items2;
            }));

            uiAction.Invoke();

            await Task.WhenAny(RtThisRunner.UIAsync(() =>
            {
                IsRunning = false;
            }));
        }

        /// <summary>
        /// Maps a localized line name back to its LineFlags and stores it in MTRLine. If no name
        /// matches, the previous MTRLine is returned unchanged; if the flags list is null or empty,
        /// it returns default and appends the unable-read message.
        /// </summary>
        public LineFlags GetSelectedLineFlag(string text)
        {
            var arr = MtrHelper.GetLineFlags();
            if (arr == null)
            {
                Message1 = RTRunner.AppendNewLine(Message1)
                   + RtThisRunner.Res.Get(BusLang.UnableReadData);

                return default;
            }
            if (arr.Length <= 0)
            {
                Message1 = RTRunner.AppendNewLine(Message1)
                    + RtThisRunner.Res.Get(BusLang.UnableReadData);

                return default;
            }
            foreach (var obj in arr)
            {
                if (obj is LineFlags)
                {
                    var lf = (LineFlags)obj;
                    if (text == RtThisRunner.Res.Get(lf))
                    {
                        MTRLine = lf;
                        break;
                    }
                }
            }
            return MTRLine;
        }

        /// <summary>
        /// The text of a line: a line item's Text.
        /// </summary>
        public static string MTRLineToString(object? line)
        {
            // Anything that is not a TextItem, including null, gives an empty string.
            switch (line)
            {
                case TextItem item:
                    return item.Text;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Goes to the line named by text: it becomes MTRLine and its stations fill ItemsSource2.
        /// </summary>
        public async Task OnGotoMtrAsync(string text, Microsoft.Maui.Graphics.Color? color)
        {
            // Always searches with All, so the line lookup and station fill run; the callback does
            // nothing.
            await Task.WhenAny(SetItemsSource2Async(text, MethodTypeSearchFlags.All, () => { }));
        }

        /// <summary>
        /// Goes to the line of lineItem, then reads the arrivals at the station named address.
        /// </summary>
        public async Task OnGotoMtrAsync(TextItem lineItem, string address, int index)
        {
            // The line must be selected first, because SetItemsSource3Async picks the station enum
            // from MTRLine.
            await Task.WhenAny(OnGotoMtrAsync(lineItem.Text, null));
            await Task.WhenAny(SetItemsSource3Async(address, () => { }));
        }

        /// <summary>
        /// Reads the arrivals at the chosen station (StrViews2) again.
        /// </summary>
        public async Task OnUpdateTime(object? bindingContext, MethodTypeFlags methodType)
        {
            // No station has been chosen yet, so the busy flag is cleared and nothing is fetched.
            if (string.IsNullOrWhiteSpace(StrViews2))
            {
                IsRunning = false;
                return;
            }
            // StrViews2 is evaluated before the call, so SetItemsSource3Async clearing it at the
            // start does not lose the station name.
            await Task.WhenAny(SetItemsSource3Async(StrViews2, () => { }));
        }

        /// <summary>
        /// Loads arrivals for station text on the current MTRLine. It clears the arrival lists and
        /// Title3, resets Titles 2 and 3 and Message1, records text in StrViews2, then fetches the
        /// up and then the down direction in sequence. If MTRLine is None or a line with no case
        /// below, both lists stay empty and the unable-read message is shown. uiAcion runs after
        /// the lists are assigned, whether they are empty or not.
        /// </summary>
        public async Task SetItemsSource3Async(string text, Action uiAcion)
        {
            string fn = PN + '.' + nameof(SetItemsSource3Async) + ' '.ToString();

            IsRunning = true;

            await Task.WhenAny(ClearViewsAsync(false, false, true));
            await Task.WhenAny(ClearMsgAsync(msg3: true));

            // StrViews2 is emptied here and only set to text after the titles are reset.
            StrViews2 = string.Empty;

            MessageDefault1();

            TitleDefault2();

            TitleDefault3();

            StrViews2 = text;

            //Begin

            if (IsFailReturn(string.IsNullOrWhiteSpace(text)))
            {
                IsRunning = false;
                return;
            }

            NetMessage = RtsControl.IsNetConnected();

            // Title2 was just reset by TitleDefault2, so it reads as the "Terminus:" default, then
            // Space, then the station text.
            Title2 += RtsControl.Space; Title2 += text;

            var upList = new List<UIText>();
            var downList = new List<UIText>();
            // Each case uses the line's station enum type and, as the URL line parameter, the
            // default value of that line's Param type turned into text.
            switch (MTRLine)
            {
                case LineFlags.AirportExpressLine:
                    {
                        await Task.WhenAny(ParseEtaUp<AirportExpressSta>(
                            upList,
                            text,
                            default(AirportExpressLineParam).ToString(),
                            fn));
                        await Task.WhenAny(ParseEtaDown<AirportExpressSta>(
                            downList,
                            text,
                            default(AirportExpressLineParam).ToString(),
                            fn));
                    }
                    break;
                case LineFlags.TungChungLine:
                    {
                        await Task.WhenAny(ParseEtaUp<TungChungSta>(
                            upList,
                            text,
                            default(TungChungLineParam).ToString(),
                            fn));
                        await Task.WhenAny(ParseEtaDown<TungChungSta>(
                            downList,
                            text,
                            default(TungChungLineParam).ToString(),
                            fn));
                    }
                    break;
                case LineFlags.TseungKwanOLine:
                    {
                        await Task.WhenAny(ParseEtaUp<TseungKwanOSta>(
                            upList,
                            text,
                            default(TseungKwanOLineParam).ToString(),
                            fn));
                        await Task.WhenAny(ParseEtaDown<TseungKwanOSta>(
                            downList,
                            text,
                            default(TseungKwanOLineParam).ToString(),
                            fn));
                    }
                    break;
                case LineFlags.TuenMaLine:
                    {
                        await Task.WhenAny(ParseEtaUp<TuenMaLineSta>(
                            upList,
                            text,
                            default(TuenMaLineParam).ToString(),
                            fn));
                        await Task.WhenAny(ParseEtaDown<TuenMaLineSta>(
                            downList,
                            text,
                            default(TuenMaLineParam).ToString(),
                            fn));
                    }
                    break;
                case LineFlags.EastRailLine:
                    {
                        await Task.WhenAny(ParseEtaUp<EastRailSta>(
                            upList,
                            text,
                            default(EastRailLineParam).ToString(),
                            fn));
                        await Task.WhenAny(ParseEtaDown<EastRailSta>(
                            downList,
                            text,
                            default(EastRailLineParam).ToString(),
                            fn));
                    }
                    break;
            }

            // Both lists are assigned first and then checked; only when both are empty is the
            // failure path taken.
            await Task.WhenAny(RtThisRunner.UIAsync(() =>
            {
                ItemsSource3 = upList;

                ItemsSource4 = downList;

                if (CollectionHelper.IsNullOrEmpty(ItemsSource3)
                    && CollectionHelper.IsNullOrEmpty(ItemsSource4))
                {
                    ResetItemsSource3();
                    Message1 = RTRunner.AppendNewLine(Message1)
                        + RtThisRunner.Res.Get(BusLang.UnableReadData);

                    IsRunning = false;
                }

                uiAcion.Invoke();
            }));

            // Cleared again outside the UI call, so IsRunning ends false on every path that
            // reaches here.
            IsRunning = false;
        }
        #endregion
        /// <summary>
        /// Appends every station of MTRLine to items through MtrHpr.Add. None appends the
        /// unable-read message; any line not listed below reaches default and adds nothing, without
        /// a message.
        /// </summary>
        public void AddTo(IList<TextItem> items)
        {
            if (MTRLine == LineFlags.None)
            {
                Message1 = RTRunner.AppendNewLine(Message1)
                     + RtThisRunner.Res.Get(BusLang.UnableReadData);
                return;
            }
            switch (MTRLine)
            {
                case LineFlags.AirportExpressLine:
                    {
                        // All values of the station enum are taken, so every station of the line
                        // is offered.
                        var arrStas = EnumHelper.GetEnums(
                            typeof(AirportExpressSta));
                        MtrHpr.Add<AirportExpressSta>(arrStas, items, IsLog, RtThisRunner.Res);
                    }
                    break;
                case LineFlags.TungChungLine:
                    {
                        var arrStas = EnumHelper.GetEnums(
                            typeof(TungChungSta));
                        MtrHpr.Add<TungChungSta>(arrStas, items, IsLog, RtThisRunner.Res);
                    }
                    break;
                case LineFlags.TseungKwanOLine:
                    {
                        var arrStas = EnumHelper.GetEnums(
                            typeof(TseungKwanOSta));
                        MtrHpr.Add<TseungKwanOSta>(arrStas, items, IsLog, RtThisRunner.Res);
                    }
                    break;
                case LineFlags.TuenMaLine:
                    {
                        var arrStas = EnumHelper.GetEnums(
                            typeof(TuenMaLineSta));
                        MtrHpr.Add<TuenMaLineSta>(arrStas, items, IsLog, RtThisRunner.Res);
                    }
                    break;
                case LineFlags.EastRailLine:
                    {
                        var arrStas = EnumHelper.GetEnums(
                            typeof(EastRailSta));
                        MtrHpr.Add<EastRailSta>(arrStas, items, IsLog, RtThisRunner.Res);
                    }
                    break;
                default:
                    break;
            }
        }

        #region Private

        /// <summary>
        /// Fetches the up-direction arrivals for the station named by text on line type Sta and
        /// appends them to list. If Compare does not return a Sta, for example when no station name
        /// matches, nothing is fetched and list is left as it is. fn is accepted but not used here.
        /// </summary>
        private async Task ParseEtaUp<Sta>(
            IList<UIText> list,
            string text,
            string staParam,
            string fn)
        {
            var staEnums = EnumHelper.GetEnums(typeof(Sta));
            if (IsFailReturn(IsError(staEnums)))
            {
                return;
            }

            // Compare matches text against the localized station names through Res.
            var sta = MtrHelper.Compare<Sta>(staEnums, text, RtThisRunner.Res);
            if (sta is Sta)
            {
                var tml = (Sta)sta;

                // The URL is built from the line parameter and the station's short form; logUrl
                // carries the same two parts joined by '-' and is passed with it to Reader.Get.
                var url = MtrReader.MakeUrl(staParam, MtrReader.StaToSimpleString<Sta>(tml));
                var logUrl = staParam + '-' + MtrReader.StaToSimpleString<Sta>(tml);
                var jsonResult = Reader.Get(url, logUrl);

                // The first check only needs the task object to exist, because Result must not be
                // read before the fetch completes.
                if (IsFailReturn(IsError(jsonResult, false)))
                {
                    return;
                }

                // Waits for the fetch without rethrowing a fault; after this, reading Result no
                // longer blocks.
                await Task.WhenAny(jsonResult);
                // The second check reads Result and stops when the fetch produced no JSON.
                if (IsFailReturn(IsError(jsonResult, true)))
                {
                    return;
                }

                var p = RtThisRunner.Res.Get(tml.ToString());

                // true marks these entries as the up direction; ParseEtaDown passes false.
                MtrHelper.Add(
                    jsonResult.Result,
                    true,
                    p,
                    list,
                    tml,
                    MTRLine,
                    IsSplitTime,
                    RtThisRunner);
            }
        }

        /// <summary>
        /// Same as ParseEtaUp, but MtrHelper.Add receives false, so the entries go in as the down
        /// direction.
        /// </summary>
        private async Task ParseEtaDown<Sta>(
            IList<UIText> list,
            string text,
            string staParam,
            string fn)
        {
            var staEnums = EnumHelper.GetEnums(typeof(Sta));
            if (IsFailReturn(IsError(staEnums)))
            {
                return;
            }

            var sta = MtrHelper.Compare<Sta>(staEnums, text, RtThisRunner.Res);
            if (sta is Sta)
            {
                var tml = (Sta)sta;

                var url = MtrReader.MakeUrl(staParam, MtrReader.StaToSimpleString<Sta>(tml));
                var logUrl = staParam + '-' + MtrReader.StaToSimpleString<Sta>(tml);
                var jsonResult = Reader.Get(url, logUrl);

                if (IsFailReturn(IsError(jsonResult, false)))
                {
                    return;
                }

                await Task.WhenAny(jsonResult);
                if (IsFailReturn(IsError(jsonResult, true)))
                {
                    return;
                }

                var p = RtThisRunner.Res.Get(tml.ToString());

                MtrHelper.Add(
                    jsonResult.Result,
                    false,
                    p,
                    list,
                    tml,
                    MTRLine,
                    IsSplitTime,
                    RtThisRunner);
            }
        }

        /// <summary>
        /// Reports whether RTRunner.IsError rejects the array, clearing IsRunning when it does.
        /// </summary>
        private bool IsError(Array? arrs)
        {
            if (RTRunner.IsError(arrs))
            {
                IsRunning = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null task always counts as an error; Result is checked only when checkingResult is
        /// true, which callers pass only after awaiting the task.
        /// </summary>
        private bool IsError(Task<JsonResult> jsonResult, bool checkingResult)
        {
            if (jsonResult == null)
            {
                IsRunning = false;
                return true;
            }
            if (checkingResult)
            {
                if (jsonResult.Result == null)
                {
                    IsRunning = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the condition at once. When it is true, it also queues background work that sets
        /// Message1 to the unable-read text on the UI and clears IsRunning; that work is not
        /// awaited, so it can land after the caller has returned.
        /// </summary>
        private bool IsFailReturn(bool condition)
        {
            if (condition)
            {
                Task.Run(async () =>
                {
                    await Task.WhenAny(RtThisRunner.UIAsync(() =>
                    {
                        #region UIAsync

                        string err1 = RtThisRunner.Res.Get(BusLang.UnableReadData);

                        AppendErrorMsg(err1);

                        IsRunning = false;

                        #endregion
                    }));
                });

                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces Message1 rather than appending, so earlier messages are lost.
        /// </summary>
        private void AppendErrorMsg(
            string appendArrorMsg)
        {
            Message1 = appendArrorMsg;
        }

        /// <summary>
        /// Each flag nulls its group of lists on the UI: v1 the lines, v2 the stations, v3 both
        /// arrival lists.
        /// </summary>
        private async Task ClearViewsAsync(bool v1, bool v2, bool v3)
        {
            await RtThisRunner.UIAsync(() =>
            {
                #region If UI

                if (v1 == true)
                {
                    ItemsSource1 = null;
                }
                if (v2 == true)
                {
                    ItemsSource2 = null;
                }
                if (v3 == true)
                {
                    ItemsSource3 = null;
                    ItemsSource4 = null;
                }

                #endregion
            });
        }

        /// <summary>
        /// Each flag restores the matching title to its localized default on the UI; Message1
        /// itself is not changed here.
        /// </summary>
        private async Task ClearMsgAsync(bool msg1 = false, bool msg2 = false, bool msg3 = false)
        {
            await RtThisRunner.UIAsync(() =>
            {
                #region If UI

                if (msg1 == true)
                {
                    TitleDefault1();
                }
                if (msg2 == true)
                {
                    TitleDefault2();
                }
                if (msg3 == true)
                {
                    TitleDefault3();
                }

                #endregion
            });
        }
        #endregion
    }
}
