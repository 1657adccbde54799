/*
 * Shows an image from a URI next to a text string, both held as bindable properties so XAML
 * bindings can read them. The layout comes from the compiled XAML, which creates the element named
 * Img. Every parameterised constructor first chains to the parameterless one, so Img exists before
 * anything touches it. The optional size is stored in the inherited ImageWidth and ImageHeight,
 * then copied to Img's requested width and height. Any exception during setup is caught and
 * ignored, so the view keeps whatever was assigned before the throw.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.ApplicationModel;
using GuiView;
using Microsoft.Maui.Platform;
using SRuntime;
using QLibUI;
using STraffic;
using QLibUI.Utils.UIs;

namespace GuiView.Libs.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageTextNoDatatType : ImageTextBase
    {
        /// <summary>
        /// Registered without a default value, so UriImage reads null until it is assigned.
        /// </summary>
        public static readonly BindableProperty UriImageProperty = BindableProperty.Create("UriImage", typeof(Uri), typeof(ImageTextNoDatatType));
        public Uri UriImage
        {
            get => (Uri)GetValue(UriImageProperty);
            set => SetValue(UriImageProperty, value);
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(ImageTextNoDatatType));
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ImageTextNoDatatType()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the size on the base properties first, then copies those values to Img's size
        /// requests.
        /// </summary>
        public ImageTextNoDatatType(double imgWidth, double imgHeight) : this()
        {
            try
            {
                ImageWidth = imgWidth; ImageHeight = imgHeight;
                Img.WidthRequest = ImageWidth;
                Img.HeightRequest = ImageHeight;
            }
            catch { }
        }

        /// <summary>
        /// Only assigns the properties; Img keeps the size given by the XAML layout.
        /// </summary>
        public ImageTextNoDatatType(Uri uri, string text) : this()
        {
            try
            {
                UriImage = uri;
                Text = text;
            }
            catch { }
        }

        /// <summary>
        /// Sizing comes before the uri and text; if sizing throws, the catch skips the remaining
        /// assignments and UriImage and Text stay unset.
        /// </summary>
        public ImageTextNoDatatType(Uri uri, string text, double imgWidth, double imgHeight) : this()
        {
            try
            {
                ImageWidth = imgWidth; ImageHeight = imgHeight;
                Img.WidthRequest = ImageWidth;
                Img.HeightRequest = ImageHeight;

                UriImage = uri;
                Text = text;
            }
            catch { }
        }
    }
}
