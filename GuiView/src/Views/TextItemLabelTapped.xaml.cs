/*
 * A reusable MAUI view that wraps the label lbText and adds bindable properties for colours, font
 * size and orientation, plus plain pass-through properties for the label's text and minimum size.
 * Selection is driven by the attached string property CurrentState. SelectedState and NormalState
 * set it, or a binding can. Its change callback hands the visual-state switch to
 * SRunBase.UIMainThread. The switch is applied only when the view's Content is a Layout.
 */
using ClassLibs.ClassLib;
using Microsoft.Maui.Controls.Xaml;
using SRuntime.Runtimes;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TextItemLabelTapped : ContentView
    {
        #region This is "Text" Class
        /// <summary>
        /// Passed as the declaring type to each Create call, so these properties register on this
        /// view.
        /// </summary>
        static readonly Type SelfType = typeof(TextItemLabelTapped);

        public static readonly BindableProperty LayoutColorProperty = BindableProperty.Create(nameof(LayoutColor), typeof(Color), SelfType, Colors.Transparent);

        /// <summary>
        /// The default font size comes from SRunBase rather than a literal here.
        /// </summary>
        public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.Create(nameof(LabelFontSize), typeof(double), SelfType, SRunBase.LabelTextFontSizeDefault);

        public static readonly BindableProperty SelectedColorProperty = BindableProperty.Create(nameof(SelectedColor), typeof(Color), SelfType, Colors.Transparent);

        public static readonly BindableProperty LayoutOrientationProperty = BindableProperty.Create(nameof(LayoutOrientation), typeof(StackOrientation), SelfType, StackOrientation.Vertical);

        /// <summary>
        /// The default text colour is fully opaque, because its alpha byte is FF.
        /// </summary>
        public static readonly BindableProperty LabelTextColorProperty = BindableProperty.Create(nameof(LabelTextColor), typeof(Color), SelfType, Color.FromArgb("#FFd9e3e5"));

        object tag;
        public TextItemLabelTapped()
		{
			InitializeComponent();
		}

        /// <summary>
        /// This is registered as an attached property on VisualElement with an empty-string
        /// default. MAUI runs the callback only when the value actually changes, so setting
        /// "Selected" twice in a row triggers one transition.
        /// </summary>
        public static readonly BindableProperty CurrentStateProperty = BindableProperty.CreateAttached(
         "CurrentState", typeof(string), typeof(VisualElement),
            string.Empty, propertyChanged: CurrentStatePropertyChanged);

        private static void CurrentStatePropertyChanged(BindableObject bindable,
                                     object oldValue, object newValue)
        {
            // Any exception thrown while converting or handing work to UIMainThread is discarded,
            // so a failed change is silent.
            try
            {
                // Convert.ToString turns a null value into an empty string, which the check below
                // then skips.
                string state = Convert.ToString(newValue);
                SRunBase.UIMainThread(() =>
                {
                    // An empty or null state makes no transition, so clearing the property leaves
                    // the current visual state in place.
                    if (!string.IsNullOrEmpty(state))
                    {
                        if (bindable is VisualElement ve)
                        {
                            if (ve is TextItemLabelTapped tdlt)
                            {
                                // GoToState targets this view itself, but only when its Content is
                                // a Layout; with any other content the state change is ignored.
                                if (tdlt.Content is Layout)
                                {
                                    VisualStateManager.GoToState(ve, state);
                                }
                            }
                        }
                    }
                });
            }
            catch { }
        }

        public string CurrentState
        {
            get => (string)GetValue(CurrentStateProperty);
            set => SetValue(CurrentStateProperty, value);
        }

        /// <summary>
        /// Gets or sets orientation of item.
        /// </summary>
        public StackOrientation LayoutOrientation
        {
            get { return (StackOrientation)GetValue(LayoutOrientationProperty); }
            set { SetValue(LayoutOrientationProperty, value); }
        }

        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        public Color LayoutColor
        {
            get
            {
                return (Color)GetValue(LayoutColorProperty);
            }
            set { SetValue(LayoutColorProperty, value); }
        }

        public Color SelectedColor
        {
            get
            {
                return (Color)GetValue(SelectedColorProperty);
            }
            set { SetValue(SelectedColorProperty, value); }
        }

        public Color LabelTextColor
        {
            get
            {
                return (Color)GetValue(LabelTextColorProperty);
            }
            set { SetValue(LabelTextColorProperty, value); }
        }

        /// <summary>
        /// Exposes the XAML-named label. The Text and minimum-size properties below read and write
        /// it directly, and they are not bindable properties, so they cannot be binding targets.
        /// </summary>
        public Label LabelText
        {
            get
            {
                return lbText;
            }
        }

       

        public double LabelMinimumWidthRequest
        {
            get
            {
                return LabelText.MinimumWidthRequest;
            }
            set
            {
                LabelText.MinimumWidthRequest = value;
            }
        }

        public double LabelMinimumHeightRequest
        {
            get
            {
                return LabelText.MinimumHeightRequest;
            }
            set
            {
                LabelText.MinimumHeightRequest = value;
            }
        }

        public string Text
        {
            get
            {
                return LabelText.Text;
            }
            set
            {
                LabelText.Text = value;
            }
        }

        /// <summary>
        /// The string is passed unchanged to GoToState. A name with no matching visual state leaves
        /// the appearance unchanged.
        /// </summary>
        public void SelectedState()
        {
            CurrentState = "Selected";
        }

        public void NormalState()
        {
            CurrentState = "Normal";
        }

        /// <summary>
        /// Holds any caller-supplied object; nothing in this view reads it.
        /// </summary>
        public object Tag { get => tag; set => tag = value; }
        #endregion
    }
