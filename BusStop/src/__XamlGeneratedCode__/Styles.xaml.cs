/*
 * Builds a resource dictionary holding one style for NavigationPage that sets its bar background
 * and bar text colors from color resources looked up by key.
 */
namespace __XamlGeneratedCode__ {
    [global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Resources\\Styles\\Styles.xaml")]
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class __Type7A36DAF0D255EC98 : global::Microsoft.Maui.Controls.ResourceDictionary {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        public __Type7A36DAF0D255EC98() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Each setter value comes from a static-resource lookup whose target chain is the setter,
        /// the style, then this dictionary; the style joins the dictionary only after both setters
        /// are filled.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private void InitializeComponent() {
            #line 10 "Resources/Styles/Styles.xaml"
            global::Microsoft.Maui.Controls.Setter __w5 = new global::Microsoft.Maui.Controls.Setter();

            #line default
            #line hidden
            #line 10 "Resources/Styles/Styles.xaml"
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ext30 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            
            #line default
            #line hidden
            #line 11 "Resources/Styles/Styles.xaml"
            global::Microsoft.Maui.Controls.Setter __w7 = new global::Microsoft.Maui.Controls.Setter();

            #line default
            #line hidden
            #line 11 "Resources/Styles/Styles.xaml"
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ext31 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            
            #line default
            #line hidden
            
            #line 10 "Resources/Styles/Styles.xaml"
            global::Microsoft.Maui.Controls.Style __styleType7A36DAF0D255EC9881 = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.NavigationPage));

            #line default
            #line hidden
            
            #line default
            #line hidden

            #line 2 "Resources/Styles/Styles.xaml"
            global::__XamlGeneratedCode__.__Type7A36DAF0D255EC98 __rootObject = this;
            
            #line default
            #line hidden
            
            #line 2 "Resources/Styles/Styles.xaml"
            global::Microsoft.Maui.Controls.Internals.NameScope __nameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
            
            #line default
            #line hidden
            
            #line 10 "Resources/Styles/Styles.xaml"
            __w5.Property = global::Microsoft.Maui.Controls.NavigationPage.BarBackgroundColorProperty;

            #line default
            #line hidden
            
            #line 10 "Resources/Styles/Styles.xaml"
            __ext30.Key = "Color_DataView_Blue_001";

            #line default
            #line hidden
            
            #line 10 "Resources/Styles/Styles.xaml"
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __provider30 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __target30 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { __w5, __styleType7A36DAF0D255EC9881, __rootObject }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof (global::Microsoft.Maui.Controls.Setter), "Value"), __nameScope);
            __provider30.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __target30);
            __provider30.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __target30);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __resolver30 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __resolver30.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __resolver30.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __resolver30.Add("views", "clr-namespace:BusStop.Views");
            __provider30.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__resolver30, typeof(global::__XamlGeneratedCode__.__Type7A36DAF0D255EC98).Assembly));
            __provider30.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(10, 47)));
            __w5.Value = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__ext30).ProvideValue(__provider30);

            #line default
            #line hidden
            
            #line 10 "Resources/Styles/Styles.xaml"
            __styleType7A36DAF0D255EC9881.Setters.Add(__w5);

            #line default
            #line hidden
            
            #line 11 "Resources/Styles/Styles.xaml"
            __w7.Property = global::Microsoft.Maui.Controls.NavigationPage.BarTextColorProperty;

            #line default
            #line hidden
            
            #line 11 "Resources/Styles/Styles.xaml"
            __ext31.Key = "Color_LightWhiteBlue";

            #line default
            #line hidden
            
            #line 11 "Resources/Styles/Styles.xaml"
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __provider31 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __target31 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[] { __w7, __styleType7A36DAF0D255EC9881, __rootObject }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof (global::Microsoft.Maui.Controls.Setter), "Value"), __nameScope);
            __provider31.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __target31);
            __provider31.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __target31);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __resolver31 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __resolver31.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __resolver31.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __resolver31.Add("views", "clr-namespace:BusStop.Views");
            __provider31.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__resolver31, typeof(global::__XamlGeneratedCode__.__Type7A36DAF0D255EC98).Assembly));
            __provider31.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(11, 41)));
            __w7.Value = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__ext31).ProvideValue(__provider31);

            #line default
            #line hidden
            
            #line 11 "Resources/Styles/Styles.xaml"
            __styleType7A36DAF0D255EC9881.Setters.Add(__w7);

            #line default
            #line hidden
            
            #line 9 "Resources/Styles/Styles.xaml"
            __rootObject.Add(__styleType7A36DAF0D255EC9881);

            #line default
            #line hidden
        }
    }
}
