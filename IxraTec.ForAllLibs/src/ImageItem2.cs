/*
 * Holds a text, description, image address and tag as a bindable item, with each setter going
 * through the base SetProperty. Equality and ordering both compare the comma-joined ToString text.
 * The hash is built only from Text, Description and ImageSource.
 */
using EvroLio.Utils;
using System;

namespace IxraTec.ForAllLibs;

public class ImageItem2 : ClassLibs.ClassLib.ViewModelBase,
              IEquatable<ImageItem2>, IComparable<ImageItem2>
{
    private string text;

    private string description;

    private Uri? imageSource;

    private object? tag;

    public string Text
    {
        get
        {
            return text;
        }

        set
        {
            SetProperty(ref text, value);
        }
    }

    public string Description
    {
        get
        {
            return description;
        }

        set
        {
            SetProperty(ref description, value);
        }
    }

    public Uri? ImageSource
    {
        get
        {
            return imageSource;
        }

        set
        {
            SetProperty(ref imageSource, value);
        }
    }

    public object? Tag
    {
        get
        {
            return tag;
        }

        set
        {
            SetProperty(ref tag, value);
        }
    }

    public ImageItem2() : base()
    {

    }

    /// <summary>
    /// The strings are copied through StrUtils.Copy. ImageSource and Tag are reference assignments,
    /// so the new item shares the same Uri and tag objects as other.
    /// </summary>
    public ImageItem2(ImageItem2 other) : this()
    {
        Text = StrUtils.Copy(other.Text);
        Description = StrUtils.Copy(other.Description);
        ImageSource = other.ImageSource;
        Tag = other.Tag;
    }

    /// <summary>
    /// Null parts become empty through string concatenation. Example: Text "A", Description "B", no
    /// image and no tag gives "A,B,,".
    /// </summary>
    public override string ToString()
    {
        string split = ','.ToString();

        return string.Empty + Text + split +
            Description + split + ImageSource?.ToString()
              + split + Tag?.ToString();
    }

    /// <summary>
    /// A null other ranks below any item (returns 1). Otherwise the result is the string comparison
    /// of both ToString texts.
    /// </summary>
    public int CompareTo(ImageItem2? other)
    {
        if (other == null)
        {
            return 1;
        }

        return this.ToString().CompareTo(other.ToString());
    }

    public bool Equals(ImageItem2? other)
    {
        if (other == null)
        {
            return false;
        }

        return this.ToString().Equals(other.ToString());
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as ImageItem2);
    }

    /// <summary>
    /// Tag is left out of the hash but is part of the ToString text that Equals compares.
    /// </summary>
    public override int GetHashCode()
    {
        return GetHash(Text, Description, ImageSource);
    }
}
