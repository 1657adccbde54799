/*
 * Declares small property contracts so that a type can implement only the slots it fills. IText
 * and IText2 to IText10 each carry one string named after the interface. The Item and Tag
 * interfaces bundle several texts with object Tag and Photo slots and a string image link. Tag and
 * Photo are typed object, so the implementer decides what they hold.
 */
namespace ClassLibs.ClassLib
{
    public interface IText
    {
        string Text { get; set; }
    }

    public interface IText10
    {
        string Text10 { get; set; }
    }

    /// <summary>
    /// 十筆文字 標記
    /// </summary>
    public interface IText10Item
    {
        string Text { get; set; }
        string Text2 { get; set; }
        string Text3 { get; set; }
        string Text4 { get; set; }
        string Text5 { get; set; }
        string Text6 { get; set; }
        string Text7 { get; set; }
        string Text8 { get; set; }
        string Text9 { get; set; }
        string Text10 { get; set; }
        object Tag { get; set; }
        /// <summary>
        /// This is spelled LinkImage here and in IText6Item, but ImageLink in IText5Item and
        /// IText6Tag, so a class implementing both spellings needs two separate properties.
        /// </summary>
        string LinkImage { get; set; }
        object Photo { get; set; }
    }

    public interface IText2
    {
        string Text2 { get; set; }
    }

    public interface IText3
    {
        string Text3 { get; set; }
    }

    /// <summary>
    /// 三筆文字 Tag Tag2
    /// </summary>
    public interface IText3Tag
    {
        string Text { get; set; }
        string Text2 { get; set; }
        string Text3 { get; set; }
        object Tag { get; set; }
        object Tag2 { get; set; }
    }

    public interface IText4
    {
        string Text4 { get; set; }
    }

    public interface IText5
    {
        string Text5 { get; set; }
    }

    /// <summary>
    /// 五筆文字
    /// </summary>
    public interface IText5Item
    {
        string Text { get; set; }
        string Text2 { get; set; }
        string Text3 { get; set; }
        string Text4 { get; set; }
        string Text5 { get; set; }
        string ImageLink { get; set; }
        object Tag { get; set; }
        object Tag2 { get; set; }
        object Tag3 { get; set; }
        object Photo { get; set; }
    }

    public interface IText6
    {
        string Text6 { get; set; }
    }

    /// <summary>
    /// 六筆文字
    /// </summary>
    public interface IText6Item
    {
        string Text { get; set; }
        string Text2 { get; set; }
        string Text3 { get; set; }
        string Text4 { get; set; }
        string Text5 { get; set; }
        string Text6 { get; set; }
        string LinkImage { get; set; }
        object Tag { get; set; }
        object Photo { get; set; }
    }

    /// <summary>
    /// 六筆文字 Tag, ImageLink, Photo
    /// </summary>
    public interface IText6Tag
    {
        /// <summary>
        /// Declares the same members as IText6Item, except that the image link property is named
        /// ImageLink rather than LinkImage.
        /// </summary>
        string Text { get; set; }
        string Text2 { get; set; }
        string Text3 { get; set; }
        string Text4 { get; set; }
        string Text5 { get; set; }
        string Text6 { get; set; }
        string ImageLink { get; set; }
        object Tag { get; set; }
        object Photo { get; set; }
    }

    public interface IText7
    {
        string Text7 { get; set; }
    }

    public interface IText8
    {
        string Text8 { get; set; }
    }

    public interface IText9
    {
        string Text9 { get; set; }
    }    
}
