/*
 * View model with fourteen text slots and one object tag, for binding rows that need many display
 * columns. Every property reads its own backing field and writes through the base SetProperty.
 */
using ClassLibs.ClassLib;

namespace STraffic.STrafficLibs.AirportLibs;

public class MoreTextItem:ViewModelBase
{
    /// <summary>
    /// Each property needs its own field here; passing a field that another property already uses
    /// would make the two share one value.
    /// </summary>
    string text,text2,text3, text4
        , text5, text6, text7, text8
        , text9, text10, text11, text12
        , text13, text14;
    object tag;
    public string Text
    {
        get => text;
        // The field is passed by ref so the base method can assign it; all the other setters
        // follow this pattern.
        set => SetProperty(ref text, value);
    }
    public string Text2
    {
        get => text2;
        set => SetProperty(ref text2, value);
    }
    public string Text3
    {
        get => text3;
        set => SetProperty(ref text3, value);
    }
    public string Text4
    {
        get => text4;
        set => SetProperty(ref text4, value);
    }

    public string Text5
    {
        get => text5;
        set => SetProperty(ref text5, value);
    }
    public string Text6
    {
        get => text6;
        set => SetProperty(ref text6, value);
    }
    public string Text7
    {
        get => text7;
        set => SetProperty(ref text7, value);
    }
    public string Text8
    {
        get => text8;
        set => SetProperty(ref text8, value);
    }


    public string Text9
    {
        get => text9;
        set => SetProperty(ref text9, value);
    }
    public string Text10
    {
        get => text10;
        set => SetProperty(ref text10, value);
    }
    public string Text11
    {
        get => text11;
        set => SetProperty(ref text11, value);
    }
    public string Text12
    {
        get => text12;
        set => SetProperty(ref text12, value);
    }



    public string Text13
    {
        get => text13;
        set => SetProperty(ref text13, value);
    }
    public string Text14
    {
        get => text14;
        set => SetProperty(ref text14, value);
    }
    /// <summary>
    /// Tag holds any object the view needs to carry with the row, with no type checks.
    /// </summary>
    public object Tag
    {
        get => tag;
        set => SetProperty(ref tag, value);
    }

}
