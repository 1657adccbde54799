/*
 * Declares a content view with two string bindable properties, TimeCulture and StatusCulture, that
 * XAML bindings can set through the bindable property system, plus a small class that holds a
 * resource name and a type, both fixed at construction.
 */
using STraffic.STrafficLibs.AirportLibs;
using IFaceDefines = DefineLibs.IFaceDefines;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AirportRootItemView : ContentView
{
    /// <summary>
    /// No default value or change callback is given, so the property reads null until it is set.
    /// </summary>
    public static readonly BindableProperty TimeCultureProperty =
        BindableProperty.Create(
            nameof(TimeCulture),
            typeof(string),
            typeof(AirportRootItemView)
        );
    public static readonly BindableProperty StatusCultureProperty =
        BindableProperty.Create(
            nameof(StatusCulture),
            typeof(string),
            typeof(AirportRootItemView)
        );

    public string TimeCulture
    {
        get => (string)GetValue(TimeCultureProperty);
        set => SetValue(TimeCultureProperty, value);
    }

    public string StatusCulture
    {
        get => (string)GetValue(StatusCultureProperty);
        set => SetValue(StatusCultureProperty, value);
    }
}

public class AppLocalize : IFaceDefines.ILocalize
{
    /// <summary>
    /// Both arguments are stored as given, and neither is checked for null.
    /// </summary>
    public AppLocalize(string resourceFullName, Type appOrMainPage)
    {
        ResourceFullName = resourceFullName;
        AppOrMainPage = appOrMainPage;
    }

    public string ResourceFullName { get; private set; }
    public Type AppOrMainPage { get; private set; }
}
