/*
 * Builds an image lookup. The constructor runs InitializeComponent, which first creates one
 * OnPlatform holder per entry. It then gives each holder its file through FileImageSourceConverter
 * and adds it under its key, so images can be fetched by key.
 */
namespace __XamlGeneratedCode__ {
    /// <summary>
    /// Resource dictionary mapping keys to image files; each entry is an OnPlatform with only
    /// Default set, so every platform gets the same file. Keys must be unique, since
    /// ResourceDictionary.Add throws on a duplicate.
    /// </summary>
    [global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Resources\\Styles\\Images.xaml")]
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class __Type9989FE56896A46B5 : global::Microsoft.Maui.Controls.ResourceDictionary {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        public __Type9989FE56896A46B5() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Each holder's Default is set before the holder is added, so an entry already carries its
        /// file as soon as its key exists.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private void InitializeComponent() {
            #line 4 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f1 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 5 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f10 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 6 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f18 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 7 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f27 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 8 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f36 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 9 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f45 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 10 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f54 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 13 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f63 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 14 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f72 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 15 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f81 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 16 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f90 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 17 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f99 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 18 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f108 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 19 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f117 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 20 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f126 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 21 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f135 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 22 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f144 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 23 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f153 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 24 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f162 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 25 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f171 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden
            #line 26 "Resources/Styles/Images.xaml"
            global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource> __f180 = new global::Microsoft.Maui.Controls.OnPlatform<global::Microsoft.Maui.Controls.FileImageSource>();
            
            #line default
            #line hidden

            #line 2 "Resources/Styles/Images.xaml"
            global::__XamlGeneratedCode__.__Type9989FE56896A46B5 __rootObject = this;
            
            #line default
            #line hidden
            
            #line 4 "Resources/Styles/Images.xaml"
            __f1.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("icon.png")));

            #line default
            #line hidden
            
            #line 4 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Icon", __f1);

            #line default
            #line hidden
            
            #line 5 "Resources/Styles/Images.xaml"
            __f10.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("map_icon.png")));

            #line default
            #line hidden
            
            #line 5 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_MapIcon", __f10);

            #line default
            #line hidden
            
            #line 6 "Resources/Styles/Images.xaml"
            __f18.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("refresh_icon_white.png")));

            #line default
            #line hidden
            
            #line 6 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_RefreshIcon", __f18);

            #line default
            #line hidden
            
            #line 7 "Resources/Styles/Images.xaml"
            __f27.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("search.png")));

            #line default
            #line hidden
            
            #line 7 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Search", __f27);

            #line default
            #line hidden
            
            #line 8 "Resources/Styles/Images.xaml"
            __f36.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("search_two.png")));

            #line default
            #line hidden
            
            #line 8 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Search_Search", __f36);

            #line default
            #line hidden
            
            #line 9 "Resources/Styles/Images.xaml"
            __f45.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("slider_thumb.png")));

            #line default
            #line hidden
            
            #line 9 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_SliderThumb", __f45);

            #line default
            #line hidden
            
            #line 10 "Resources/Styles/Images.xaml"
            __f54.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("slider_small_thumb.png")));

            #line default
            #line hidden
            
            #line 10 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Slider_SmallThumb", __f54);

            #line default
            #line hidden
            
            #line 13 "Resources/Styles/Images.xaml"
            __f63.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("arrow_down.png")));

            #line default
            #line hidden
            
            #line 13 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_ArrowDown", __f63);

            #line default
            #line hidden
            
            #line 14 "Resources/Styles/Images.xaml"
            __f72.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("arrow_up.png")));

            #line default
            #line hidden
            
            #line 14 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_ArrowUp", __f72);

            #line default
            #line hidden
            
            #line 15 "Resources/Styles/Images.xaml"
            __f81.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("arrow_left.png")));

            #line default
            #line hidden
            
            #line 15 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_ArrowLeft", __f81);

            #line default
            #line hidden
            
            #line 16 "Resources/Styles/Images.xaml"
            __f90.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("check_all.png")));

            #line default
            #line hidden
            
            #line 16 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_CheckAll", __f90);

            #line default
            #line hidden
            
            #line 17 "Resources/Styles/Images.xaml"
            __f99.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("cancel.png")));

            #line default
            #line hidden
            
            #line 17 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Cancel", __f99);

            #line default
            #line hidden
            
            #line 18 "Resources/Styles/Images.xaml"
            __f108.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("plane.png")));

            #line default
            #line hidden
            
            #line 18 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Plane", __f108);

            #line default
            #line hidden
            
            #line 19 "Resources/Styles/Images.xaml"
            __f117.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("bus.png")));

            #line default
            #line hidden
            
            #line 19 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Bus", __f117);

            #line default
            #line hidden
            
            #line 20 "Resources/Styles/Images.xaml"
            __f126.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("ferry.png")));

            #line default
            #line hidden
            
            #line 20 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Ferry", __f126);

            #line default
            #line hidden
            
            #line 21 "Resources/Styles/Images.xaml"
            __f135.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("supermarket.png")));

            #line default
            #line hidden
            
            #line 21 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Supermarket", __f135);

            #line default
            #line hidden
            
            #line 22 "Resources/Styles/Images.xaml"
            __f144.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("image_icon.png")));

            #line default
            #line hidden
            
            #line 22 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Picture", __f144);

            #line default
            #line hidden
            
            #line 23 "Resources/Styles/Images.xaml"
            __f153.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("cloud.png")));

            #line default
            #line hidden
            
            #line 23 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Cloud", __f153);

            #line default
            #line hidden
            
            #line 24 "Resources/Styles/Images.xaml"
            __f162.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("more_down_2.png")));

            #line default
            #line hidden
            
            #line 24 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_More_Down", __f162);

            #line default
            #line hidden
            
            #line 25 "Resources/Styles/Images.xaml"
            __f171.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("ferry_arrow.png")));

            #line default
            #line hidden
            
            #line 25 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Ferry_Arrow", __f171);

            #line default
            #line hidden
            
            #line 26 "Resources/Styles/Images.xaml"
            __f180.Default = ((global::Microsoft.Maui.Controls.FileImageSource)(new global::Microsoft.Maui.Controls.FileImageSourceConverter().ConvertFromInvariantString("subway.png")));

            #line default
            #line hidden
            
            #line 26 "Resources/Styles/Images.xaml"
            __rootObject.Add("Image_Subway", __f180);

            #line default
            #line hidden
        }
    }
}
