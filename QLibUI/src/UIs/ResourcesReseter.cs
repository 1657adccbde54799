/*
 * Rescales font size values stored as OnIdiom<double> resources in the app's resource dictionary
 * and writes them back into the same objects. ResourcesReseter derives three sizes from the
 * screen's pixel width and height and spreads them over the idiom slots of a named resource.
 * ResourcesReseter2 works from the resource's current value for the running idiom, multiplies it
 * by the density and/or a font scale, caps it on phones and watches, and writes the result back;
 * Restore copies a default resource over a target. Both classes rely on ResourcesReseterBase for
 * lookup, copying and picking the value that matches the device idiom flags in AppHelper.Idioms.
 */
using System;
using System.Linq;


using Microsoft.Maui.Controls;


using EvroLio.Utils;
using EvroLio.Utils.EnumDefs;


namespace QLibUI.Utils.UIs
{
    /// <summary>
    /// Instance-based variant: first call CountFontSize to fill Large, Medium and Small, then
    /// SetOnIdiom to push them into a resource; SetOnIdiom on its own writes whatever the
    /// properties hold, 0 for a new instance.
    /// </summary>
    public class ResourcesReseter : ResourcesReseterBase
    {

        /// <summary>
        /// Backing values for the three computed sizes; CountFontSize overwrites all three on every
        /// call, even when it then reports failure.
        /// </summary>
        private double large;
        private double medium;
        private double small;

        public double Large
        {
            get { return large; }
            set
            {
                large = value;
            }
        }

        public double Medium
        {
            get { return medium; }
            set
            {
                medium = value;
            }
        }

        public double Small
        {
            get { return small; }
            set
            {
                small = value;
            }
        }

        /// <summary>
        /// Unpacks the first three array items as large, medium and small; items past the third are
        /// ignored.
        /// </summary>
        public bool CountFontSize(int[]? arrs)
        {
            if (arrs == null) { return false; }
            // A null array or fewer than three items is rejected before any property is touched,
            // so earlier sizes survive.
            if (arrs.Length < 3) { return false; }
            int large = arrs[0];
            int medium = arrs[1];
            int small = arrs[2];
            return CountFontSize(large, medium, small);
        }

        /// <summary>
        /// Each size comes from SetFontSize with the input as charsInLine and the input minus a
        /// fixed offset as linesInPage, e.g. 38, 75, 97 gives SetFontSize(38, 30), SetFontSize(75,
        /// 69) and SetFontSize(97, 93).
        /// </summary>
        public bool CountFontSize(int large, int medium, int small)
        {
            int offsetChar = 8;
            int offsetLine = 6;
            int offsetLine2 = 4;
            int charNumL = large - offsetChar;
            int charNumM = medium - offsetLine;
            int charNumS = small - offsetLine2;

            // The division in SetFontSize is done in double, so an input equal to its offset
            // divides by zero and gives infinity rather than throwing; Math.Min then takes the
            // other term.
            Large = SetFontSize(large, charNumL);
            Medium = SetFontSize(medium, charNumM);
            Small = SetFontSize(small, charNumS);

            // Returns false when any size is zero or negative, for instance when an input is below
            // its offset; the properties still keep those values.
            if (Large <= 0 || Medium <= 0 || Small <= 0) 
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Takes the smaller of two candidates: twice the rounded width per char and the rounded
        /// height per line. With a width of 1080 and a height of 1920, SetFontSize(38, 30) gives
        /// round(28.42)*2 = 56 against round(64) = 64, so 56.
        /// </summary>
        public static double SetFontSize(int charsInLine,int linesInPage)
        {
            double w = AppHelper.WidthPixel;
            double h = AppHelper.HeightPixel;
            double n1 = Math.Round(w / charsInLine) * 2.0d;
            double n2 = Math.Round(h / linesInPage);
            return Math.Min(n1, n2);
        }

        /// <summary>
        /// Writes into the resource object itself, so every later reader of that resource sees the
        /// new values; Large goes to the TV, Tablet and Desktop slots, Medium to Phone and Default,
        /// Small to Watch.
        /// </summary>
        private void SetOnIdiom(OnIdiom<double> src)
        {
            if (src == null) { return; }

            src.TV = this.Large;
            src.Tablet = this.Large;
            src.Desktop = this.Large;
            src.Phone = this.Medium;
            src.Watch = this.Small;
            src.Default = this.Medium;

        }


        /// <summary>
        /// Returns false and changes nothing when the key does not resolve to an
        /// OnIdiom&lt;double&gt; resource.
        /// </summary>
        public bool SetOnIdiom(string resKey)
        {
            OnIdiom<double> onIdiom = AppHelper.GetResource<OnIdiom<double>>(resKey);
            if (onIdiom != null)
            {
                SetOnIdiom(onIdiom);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Computes one set of sizes per resource key listed in the table below and applies each
        /// set only when all three of its sizes came out positive.
        /// </summary>
        public static void Count()
        {
            //Double_FontSize7 38 75 97
            //Double_FontSize8 36 67 73
            //Double_FontSize9 35 60 65
            //Double_FontSize10 33 55 58
            //Double_FontSize11 32 51 53
            //Double_FontSize12 31 47 53
            //Double_FontSize14 29 42 49
            //Double_FontSize16 27 38 49
            //Double_FontSize18 25 34 42
            //Double_FontSize20 24 31 42
            //Double_FontSize22 22 29 40
            //Double_FontSize24 21 27 38
            //Double_FontSize26 20 26 36
            //Double_FontSize28 19 24 32
            //Double_FontSize30 18 23 28
            //Double_ImageButton_MainPage_Small 15 15 25
            //Double_ImageButton_MainPage_Big 14 14 22
            //Double_Button_SmallSize 13 15 33
            ResourcesReseter rs_14 = new ResourcesReseter();
            ResourcesReseter rs_13 = new ResourcesReseter();
            ResourcesReseter rs_12 = new ResourcesReseter();
            ResourcesReseter rs_11 = new ResourcesReseter();
            ResourcesReseter rs_10 = new ResourcesReseter();
            ResourcesReseter rs_9 = new ResourcesReseter();
            ResourcesReseter rs_8 = new ResourcesReseter();


            ResourcesReseter rs_7 = new ResourcesReseter();
            ResourcesReseter rs_6 = new ResourcesReseter();
            ResourcesReseter rs_5 = new ResourcesReseter();
            ResourcesReseter rs_4 = new ResourcesReseter();
            ResourcesReseter rs_3 = new ResourcesReseter();
            ResourcesReseter rs_2 = new ResourcesReseter();

            ResourcesReseter rs_1 = new ResourcesReseter();
            ResourcesReseter rs_0 = new ResourcesReseter();
            ResourcesReseter rs_00 = new ResourcesReseter();

            ResourcesReseter rs_a1 = new ResourcesReseter();
            ResourcesReseter rs_a2 = new ResourcesReseter();

            // Each triple matches the row of the table above whose key the same instance later
            // receives, so a new key needs both its own instance and its own triple.
            bool rsok_14 = rs_14.CountFontSize(38, 75, 97);
            bool rsok_13 = rs_13.CountFontSize(36, 67, 73);
            bool rsok_12 = rs_12.CountFontSize(35, 60, 65);
            bool rsok_11 = rs_11.CountFontSize(33, 55, 58);
            bool rsok_10 = rs_10.CountFontSize(32, 51, 53);
            bool rsok_9 = rs_9.CountFontSize(31, 47, 53);
            bool rsok_8 = rs_8.CountFontSize(29, 42, 49);

            bool rsok_7 = rs_7.CountFontSize(27, 38, 49);
            bool rsok_6 = rs_6.CountFontSize(25, 34, 42);
            bool rsok_5 = rs_5.CountFontSize(24, 31, 42);
            bool rsok_4 = rs_4.CountFontSize(22, 29, 40);
            bool rsok_3 = rs_3.CountFontSize(21, 27, 38);
            bool rsok_2 = rs_2.CountFontSize(20, 26, 36);

            bool rsok_1 = rs_1.CountFontSize(19, 24, 32);
            bool rsok_0 = rs_0.CountFontSize(18, 23, 28);
            bool rsok_00 = rs_00.CountFontSize(15, 15, 25);

            bool rsok_a1 = rs_a1.CountFontSize(14, 14, 22);
            bool rsok_a2 = rs_a2.CountFontSize(13, 15, 33);




            // The key variable is only reused as a holder; a key whose lookup fails is skipped
            // without any signal, since the bool from SetOnIdiom is dropped.
            string key = "";
            if (rsok_14)
            {
                key = "Double_FontSize7";
                rs_14.SetOnIdiom(key);
            }
            if (rsok_13)
            {
                key = "Double_FontSize8";
                rs_13.SetOnIdiom(key);
            }
            if (rsok_12)
            {
                key = "Double_FontSize9";
                rs_12.SetOnIdiom(key);
            }
            if (rsok_11)
            {
                key = "Double_FontSize10";
                rs_11.SetOnIdiom(key);
            }
            if (rsok_10)
            {
                key = "Double_FontSize11";
                rs_10.SetOnIdiom(key);
            }
            if (rsok_9)
            {
                key = "Double_FontSize12";
                rs_9.SetOnIdiom(key);
            }
            if (rsok_8)
            {
                key = "Double_FontSize14";
                rs_8.SetOnIdiom(key);
            }
            if (rsok_7)
            {
                key = "Double_FontSize16";
                rs_7.SetOnIdiom(key);
            }
            if (rsok_6)
            {
                key = "Double_FontSize18";
                rs_6.SetOnIdiom(key);
            }
            if (rsok_5)
            {
                key = "Double_FontSize20";
                rs_5.SetOnIdiom(key);
            }
            if (rsok_4)
            {
                key = "Double_FontSize22";
                rs_4.SetOnIdiom(key);
            }
            if (rsok_3)
            {
                key = "Double_FontSize24";
                rs_3.SetOnIdiom(key);
            }
            if (rsok_2)
            {
                key = "Double_FontSize26";
                rs_2.SetOnIdiom(key);
            }
            if (rsok_1)
            {
                key = "Double_FontSize28";
                rs_1.SetOnIdiom(key);
            }
            if (rsok_0)
            {
                key = "Double_FontSize30";
                rs_0.SetOnIdiom(key);
            }
            if (rsok_00)
            {
                key = "Double_ImageButton_MainPage_Small";
                rs_00.SetOnIdiom(key);
            }
            if (rsok_a1)
            {
                key = "Double_ImageButton_MainPage_Big";
                rs_a1.SetOnIdiom(key);
            }
            if (rsok_a2)
            {
                key = "Double_Button_SmallSize";
                rs_a2.SetOnIdiom(key);
            }

        }

    }


    /// <summary>
    /// Static variant that scales the value of existing resources in place rather than computing
    /// sizes from the screen.
    /// </summary>
    public class ResourcesReseter2 : ResourcesReseterBase
    {
        /// <summary>
        /// Sentinel for androidFontScale meaning no scale was given; Reset then uses a scale of 1.
        /// </summary>
        public const double NoParam = -100000;

        /// <summary>
        /// Always sets Default, plus the slot of each idiom flag that is set, so slots for other
        /// idioms keep their old values.
        /// </summary>
        private static void SetOnIdiom(double src, OnIdiom<double> result)
        {
            if (result == null) { return; }

            result.Default = src;
            if (AppHelper.Idioms.TV)
            {
                result.TV = src;
            }
            if (AppHelper.Idioms.Tablet)
            {
                result.Tablet = src;
            }
            if (AppHelper.Idioms.Desktop)
            {
                result.Desktop = src;
            }
            if (AppHelper.Idioms.Phone)
            {
                result.Phone = src;
            }
            if (AppHelper.Idioms.Watch)
            {
                result.Watch = src;
            }

        }


        /// <summary>
        /// Reads the value for the current idiom, scales it by density and font scale, clamps it,
        /// and stores it back into the same object; a second call therefore starts from the already
        /// scaled value.
        /// </summary>
        private static void Reset(OnIdiom<double> value, double androidFontScale, DeviceSizeTypes sizeType)
        {
            double defaultSize = 14;

            if (value == null) { return; }
            // NaN means no idiom slot matched or the match held NaN; the resource is then left
            // unchanged.
            double v = OnIdiomDoubleTo(value);
            if (double.IsNaN(v)) { return; }

            // Density falls back to 1 when AppHelper.Density is 0 and is raised to 1 when below
            // it, so the value never shrinks from density alone.
            double density = 1;
            double screenDensity = AppHelper.Density;
            double scale = 1;
            double scaleV = 1;
            if (screenDensity != 0)
            {
                density = screenDensity;
            }
            if (density < 1) 
            {
                density = 1;
            }

            // A scale of 0 is treated like NoParam and leaves the scale at 1, so it never zeroes
            // the size.
            if (androidFontScale != NoParam)
            {
                scaleV = androidFontScale;
            }
            if (scaleV != 0)
            {
                scale = scaleV;
            }

            // For example v = 14, density 2.75 and scale 1 give fs = 38.5.
            double fs = v * density * scale;
            // A negative product, possible with a negative scale, falls back to 14.
            if (fs < 0 || double.IsNaN(fs))
            {
                fs = defaultSize;
            }


            

            // On phones the cap depends on sizeType, with unknown types capped like Small; the
            // 38.5 above becomes 18 for Small or 22 for Large.
            if (AppHelper.Idioms.Phone)
            {
                switch (sizeType) 
                {
                    case DeviceSizeTypes.Small:
                        if (fs >= 18) { fs = 18; }
                        break;
                    case DeviceSizeTypes.SmallLarge:
                        if (fs >= 20) { fs = 20; }
                        break;
                    case DeviceSizeTypes.Large:
                        if (fs >= 22) { fs = 22; }
                        break;
                    default:
                        if (fs >= 18) { fs = 18; }
                        break;
                }
                // Very small results of 3 or less are raised to 6.
                if (fs <= 3) { fs = 6;  }
            }
            // Watches get a single cap of 16 with the same lower floor as phones.
            if (AppHelper.Idioms.Watch)
            {
                if (fs >= 16) { fs = 16; }
                if (fs <= 3) { fs = 6; }
            }


            // TV, tablet and desktop values are stored without any cap.
            SetOnIdiom(fs, value);
        }

        /// <summary>
        /// Like Reset but ignores screen density and uses fontScale alone; the phone and watch caps
        /// apply only when limit is true.
        /// </summary>
        private static void ResetFixSize(OnIdiom<double> value, DeviceSizeTypes sizeType, double fontScale, bool limit)
        {
            double defaultSize = 14;

            // A zero scale leaves the resource untouched instead of writing 0 into it.
            if (fontScale == 0) { return; }

            if (value == null) { return; }

            double v = OnIdiomDoubleTo(value);
            if (double.IsNaN(v)) { return; }


            // For example v = 14 with fontScale 1.5 gives 21, which stays 21 on a Large phone but
            // becomes 18 on a Small phone when limit is true.
            double fs = v * fontScale;
            if (fs < 0 || double.IsNaN(fs))
            {
                fs = defaultSize;
            }

            if (limit) 
            {
                if (AppHelper.Idioms.Phone)
                {
                    switch (sizeType)
                    {
                        case DeviceSizeTypes.Small:
                            if (fs >= 18) { fs = 18; }
                            break;
                        case DeviceSizeTypes.SmallLarge:
                            if (fs >= 20) { fs = 20; }
                            break;
                        case DeviceSizeTypes.Large:
                            if (fs >= 22) { fs = 22; }
                            break;
                        default:
                            if (fs >= 18) { fs = 18; }
                            break;
                    }
                    if (fs <= 3) { fs = 6; }
                }
                if (AppHelper.Idioms.Watch)
                {
                    if (fs >= 16) { fs = 16; }
                    if (fs <= 3) { fs = 6; }
                }
            }

            SetOnIdiom(fs, value);
        }




        /// <summary>
        /// A key that does not resolve to an OnIdiom&lt;double&gt; resource is ignored.
        /// </summary>
        public static void Reset(string resKey, double androidFontScale, DeviceSizeTypes sizeType)
        {
            OnIdiom<double> res = GetResourceDictionaryOnIdiomDoublePrivate(resKey);
            if (res == null) { return; }
            Reset(res, androidFontScale, sizeType);
        }

        /// <summary>
        /// Applies the same scale and size type to each key; null, empty or whitespace keys are
        /// skipped.
        /// </summary>
        public static void Reset(string[] resKeys, double androidFontScale, DeviceSizeTypes sizeType)
        {
            if (resKeys.IsNullOrEmpty()) { return; }
            foreach (string resKey in resKeys) 
            {
                if(string.IsNullOrWhiteSpace(resKey)) { continue; }
                Reset(resKey, androidFontScale, sizeType);
            }
        }

        /// <summary>
        /// Parameter order differs from the density-based overload, and that order alone picks
        /// ResetFixSize over Reset.
        /// </summary>
        public static void Reset(string resKey, DeviceSizeTypes sizeType, double fontScale, bool limit)
        {
            OnIdiom<double> res = GetResourceDictionaryOnIdiomDoublePrivate(resKey);
            if (res == null) { return; }
            ResetFixSize(res, sizeType, fontScale, limit);
        }

        /// <summary>
        /// Same per-key skipping as the density-based array overload.
        /// </summary>
        public static void Reset(string[] resKeys, DeviceSizeTypes sizeType, double fontScale, bool limit)
        {
            if (resKeys.IsNullOrEmpty()) { return; }
            foreach (string resKey in resKeys) 
            {
                if(string.IsNullOrWhiteSpace(resKey)) { continue; }
                Reset(resKey, sizeType, fontScale, limit);
            }
        }




        /// <summary>
        /// Copies every idiom slot of resKeyDefault[i] into resKeys[i], which undoes earlier
        /// in-place scaling when the default resources hold the unscaled values.
        /// </summary>
        public static void Restore(string[] resKeyDefault, string[] resKeys)
        {
            if (resKeyDefault.IsNullOrEmpty()) { return; }
            if (resKeys.IsNullOrEmpty()) { return; }
            // Arrays of different length make the whole call do nothing rather than pair up a
            // prefix.
            if (resKeyDefault.Length != resKeys.Length) { return; }
            for (int i = 0; i < resKeyDefault.Length; i++) 
            {
                if (string.IsNullOrWhiteSpace(resKeyDefault[i])) { continue; }
                if (string.IsNullOrWhiteSpace(resKeys[i])) { continue; }

                OnIdiom<double> res = GetResourceDictionaryOnIdiomDoublePrivate(resKeys[i]);
                if (res == null) { continue; }

                OnIdiom<double> res2 = GetResourceDictionaryOnIdiomDoublePrivate(resKeyDefault[i]);
                if (res2 == null) { continue; }

                // A blank key or missing resource on either side skips only that pair; later pairs
                // are still copied.
                SetOnIdiom(res2, res);
            }
        }


    }


    /// <summary>
    /// Shared lookup and idiom-selection helpers used by both reseter classes.
    /// </summary>
    public class ResourcesReseterBase
    {

        /// <summary>
        /// Only NaN counts as invalid; infinities and negative values pass.
        /// </summary>
        protected static bool IsOK(double d) 
        {
            if (double.IsNaN(d)) { return false; }
            return true;
        }


        /// <summary>
        /// Copies all six slots, Default included, from src into result; either argument null means
        /// no change.
        /// </summary>
        protected static void SetOnIdiom(OnIdiom<double> src, OnIdiom<double> result)
        {
            if (src == null) { return; }
            if (result == null) { return; }

            result.TV = src.TV;
            result.Tablet = src.Tablet;
            result.Desktop = src.Desktop;
            result.Phone = src.Phone;
            result.Watch = src.Watch;
            result.Default = src.Default;
        }

        /// <summary>
        /// Returns the resource cast to OnIdiom&lt;double&gt;, or null when the lookup gives
        /// nothing.
        /// </summary>
        protected static OnIdiom<double> GetResourceDictionaryOnIdiomDoublePrivate(string resKey)
        {
            OnIdiom<double> value = AppHelper.GetResource<OnIdiom<double>>(resKey);
            if (value != null)
            {
                return value;
            }
            return null;
        }


        /// <summary>
        /// Returns the first slot whose idiom flag is set and whose value is not NaN, checked in
        /// the order TV, Tablet, Desktop, Phone, Watch.
        /// </summary>
        public static double OnIdiomDoubleTo(OnIdiom<double> d)
        {
            if (d == null) { return double.NaN; }

            // If several flags were set, the earlier one in this chain wins; a NaN slot lets the
            // check fall through to the next idiom.
            if (AppHelper.Idioms.TV && IsOK(d.TV))
            {
                return d.TV;
            }
            else if (AppHelper.Idioms.Tablet && IsOK(d.Tablet))
            {
                return d.Tablet;
            }
            else if (AppHelper.Idioms.Desktop && IsOK(d.Desktop))
            {
                return d.Desktop;
            }
            else if (AppHelper.Idioms.Phone && IsOK(d.Phone))
            {
                return d.Phone;
            }
            else if (AppHelper.Idioms.Watch && IsOK(d.Watch))
            {
                return d.Watch;
            }

            // Default is never read, so no match yields NaN, which makes Reset and ResetFixSize
            // leave the resource alone.
            return double.NaN;
        }

        /// <summary>
        /// Same selection as OnIdiomDoubleTo but looked up by key and with a different result for
        /// no match.
        /// </summary>
        public static double GetResourceDictionaryOnIdiomDouble(string resKey)
        {
            OnIdiom<double> res = GetResourceDictionaryOnIdiomDoublePrivate(resKey);
            if (res != null)
            {
                if (AppHelper.Idioms.TV && IsOK(res.TV))
                {
                    return res.TV;
                }
                else if (AppHelper.Idioms.Tablet && IsOK(res.Tablet))
                {
                    return res.Tablet;
                }
                else if (AppHelper.Idioms.Desktop && IsOK(res.Desktop))
                {
                    return res.Desktop;
                }
                else if (AppHelper.Idioms.Phone && IsOK(res.Phone))
                {
                    return res.Phone;
                }
                else if (AppHelper.Idioms.Watch && IsOK(res.Watch))
                {
                    return res.Watch;
                }
            }

            // -1 marks both a missing resource and no usable idiom slot, so callers cannot tell
            // the two apart.
            return -1;
        }

    }


}
