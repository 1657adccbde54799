using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace GuiView.Libs.Views
{
    /// <summary>
    /// Maui Control Core. Fila de tres títulos en columnas con color de selección.
    /// </summary>
    public partial class Tram3Fields : ContentView
    {
        /// <summary>
        /// Maui Control Core. Fila de tres títulos en columnas con color de selección.
        /// </summary>
        public Tram3Fields()
        {
            // Builds the XAML tree. Every binding there finds this control through a
            // RelativeSource ancestor lookup, so the row reads these properties without needing
            // its own BindingContext.
            InitializeComponent();
        }

        /// <summary>
        /// Shared owner type for the registrations below. Columns is registered against Grid
        /// instead.
        /// </summary>
        private static readonly System.Type
            SelfType = typeof(Tram3Fields);

        /// <summary>
        /// Altura Obligatoria del Contenido paraTextos.
        /// </summary>
        public static readonly BindableProperty HeightRequestCultureProperty = BindableProperty.Create(
            nameof(HeightRequestCulture),
            typeof(double),
            SelfType,
            -1.0,
            BindingMode.OneWay);

        /// <summary>
        /// Color Obligatorio.
        /// </summary>
        public static readonly BindableProperty ColorLayoutProperty = BindableProperty.Create(
            nameof(ColorLayout),
            typeof(Color),
            SelfType,
            Colors.Transparent,
            BindingMode.OneWay);

        /// <summary>
        /// Numero de Columnas a Dibujar.
        /// </summary>
        public static readonly BindableProperty ColumnsProperty = BindableProperty.Create(
            nameof(Columns),
            typeof(ColumnDefinitionCollection),
            typeof(Grid),
            new ColumnDefinitionCollection(),
            BindingMode.OneWay);

        /// <summary>
        /// Titulo 1.
        /// </summary>
        public static readonly BindableProperty Title1Property = BindableProperty.Create(
            nameof(Title1),
            typeof(string),
            SelfType,
            null,
            BindingMode.OneWay);

        /// <summary>
        /// Titulo 2.
        /// </summary>
        public static readonly BindableProperty Title2Property = BindableProperty.Create(
            nameof(Title2),
            typeof(string),
            SelfType,
            null,
            BindingMode.OneWay);

        /// <summary>
        /// Titulo 3.
        /// </summary>
        public static readonly BindableProperty Title3Property = BindableProperty.Create(
            nameof(Title3),
            typeof(string),
            SelfType,
            null,
            BindingMode.OneWay);

        /// <summary>
        /// Color del seleccionado.
        /// </summary>
        public static readonly BindableProperty ColorSelectedItemProperty = BindableProperty.Create(
            nameof(ColorSelectedItem),
            typeof(Color),
            SelfType,
            Colors.Transparent,
            BindingMode.TwoWay);

        /// <summary>
        /// Altura Obligatoria del Contenido paraTextos.
        /// </summary>
        public double HeightRequestCulture
        {
            // The default of -1 is the MAUI value for "no explicit height request", so the row
            // sizes itself to its labels until a height is set.
            get => (double)GetValue(HeightRequestCultureProperty);
            set => SetValue(HeightRequestCultureProperty, value);
        }

        /// <summary>
        /// Color Obligatorio.
        /// </summary>
        public Color ColorLayout
        {
            // This colour fills the outer tappable layout. The inner layout paints over it only
            // while the row is selected and is transparent otherwise, so this colour shows
            // through.
            get => (Color)GetValue(ColorLayoutProperty);
            set => SetValue(ColorLayoutProperty, value);
        }

        /// <summary>
        /// Numero de Columnas a Dibujar.
        /// </summary>
        public ColumnDefinitionCollection Columns
        {
            // The three labels sit in columns 0, 1 and 2. With fewer than three definitions, Grid
            // places the extra labels in its last column, where they overlap. An empty collection
            // gives a single implicit column holding all three labels.
            get => (ColumnDefinitionCollection)GetValue(ColumnsProperty);
            set => SetValue(ColumnsProperty, value);
        }

        /// <summary>
        /// Titulo 1.
        /// </summary>
        public string Title1
        {
            // A null title leaves its label empty; the column keeps its defined width.
            get => (string)GetValue(Title1Property);
            set => SetValue(Title1Property, value);
        }

        /// <summary>
        /// Titulo 2.
        /// </summary>
        public string Title2
        {
            get => (string)GetValue(Title2Property);
            set => SetValue(Title2Property, value);
        }

        /// <summary>
        /// Titulo 3.
        /// </summary>
        public string Title3
        {
            get => (string)GetValue(Title3Property);
            set => SetValue(Title3Property, value);
        }

        /// <summary>
        /// Color del seleccionado.
        /// </summary>
        public Color ColorSelectedItem
        {
            // Applied to the inner layout by a trigger on the tappable layout's IsSelected. A
            // change here shows only while the row is selected.
            get => (Color)GetValue(ColorSelectedItemProperty);
            set => SetValue(ColorSelectedItemProperty, value);
        }
    }
}
