/*
 * A content view holding three title strings (left, centre and right), plus a height, background
 * colour and column layout, each as a bindable property so markup, styles or data binding can set
 * it. Each CLR property only reads or writes its backing BindableProperty through GetValue and
 * SetValue.
 */
using System;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace GuiView.Libs.Views
{
    public partial class ThreeTitle : ContentView
    {
        public ThreeTitle()
        {
            // Builds the child elements declared in the paired XAML; it has to run before any of
            // them are used, because their fields stay null until it does.
            InitializeComponent();
        }

        // 基本的な属性を定義
        private static readonly Type SelfType = typeof(ThreeTitle);

        /// <summary>
        /// 高さの指定
        /// </summary>
        public double HeightRequestCulture
        {
            get { return (double)GetValue(HeightRequestCultureProperty); }
            set { SetValue(HeightRequestCultureProperty, value); }
        }

        /// <summary>
        /// -1 is the value MAUI uses for no explicit size request, so binding this to a
        /// HeightRequest keeps the height automatic until a caller sets one.
        /// </summary>
        public static readonly BindableProperty HeightRequestCultureProperty =
            BindableProperty.Create(nameof(HeightRequestCulture), typeof(double), SelfType, defaultValue: -1d);

        /// <summary>
        /// 背景色
        /// </summary>
        public Color ColorLayout
        {
            get { return (Color)GetValue(ColorLayoutProperty); }
            set { SetValue(ColorLayoutProperty, value); }
        }

        /// <summary>
        /// A transparent default means a background bound to this shows nothing until a colour is
        /// set.
        /// </summary>
        public static readonly BindableProperty ColorLayoutProperty =
            BindableProperty.Create(nameof(ColorLayout), typeof(Color), SelfType, defaultValue: Colors.Transparent);

        public ColumnDefinitionCollection Columns { get => (ColumnDefinitionCollection)this.GetValue(ColumnsProperty); set => this.SetValue(ColumnsProperty, value); }
        public static readonly BindableProperty ColumnsProperty = BindableProperty.Create("Columns", typeof(ColumnDefinitionCollection), typeof(Grid), new ColumnDefinitionCollection());

        /// <summary>
        /// 左側の項目名
        /// </summary>
        public string Title1
        {
            get { return (string)GetValue(Title1Property); }
            set { SetValue(Title1Property, value); }
        }

        /// <summary>
        /// A null default means no text until a caller sets one; Title2 and Title3 follow the same
        /// rule.
        /// </summary>
        public static readonly BindableProperty Title1Property =
            BindableProperty.Create(nameof(Title1), typeof(string), SelfType, defaultValue: null);

        /// <summary>
        /// 中央の項目名
        /// </summary>
        public string Title2
        {
            get { return (string)GetValue(Title2Property); }
            set { SetValue(Title2Property, value); }
        }

        public static readonly BindableProperty Title2Property =
            BindableProperty.Create(nameof(Title2), typeof(string), SelfType, defaultValue: null);

        /// <summary>
        /// 右側の項目名
        /// </summary>
        public string Title3
        {
            get { return (string)GetValue(Title3Property); }
            set { SetValue(Title3Property, value); }
        }

        public static readonly BindableProperty Title3Property =
            BindableProperty.Create(nameof(Title3), typeof(string), SelfType, defaultValue: null);
    }
}
