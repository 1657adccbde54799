/*
 * A XAML markup extension that turns its Text key into a display string through
 * SRun.Ins.AppRes.Get, returning an empty string for a null key or absent AppRes.
 */
using System;

using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace GuiView.Libs.Views
{
    [ContentProperty(nameof(Text))]
    public class CultureExtension : IMarkupExtension
    {
        public string? Text { get; set; }

        public CultureExtension()
        {
        }

        public object? ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return string.Empty;
            }

            string str = string.Empty;

            if (SRun.Ins.AppRes != null)
            {
                // Concatenating with an empty string turns the lookup result into a string, so a
                // null result becomes empty.
                str = string.Empty + SRun.Ins.AppRes.Get(Text);
            }

            return str;
        }
    }
}
