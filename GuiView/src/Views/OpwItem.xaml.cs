/*
 * Gives the OpwItem view static accessor triples over a TextItem10's properties: one triple each
 * for Text and Text2, then, for each index from 3 through 9, one for Title, Text, Marker and
 * Description. Each Get method returns the property value with a flag that is true only when the
 * item is non-null. Each Set method writes the property only when the item is non-null. Each
 * Source method returns the item itself. The triples share no state and act only on the item
 * passed in, so they can be called in any order.
 */
using ClassLibs.ClassLib;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OpwItem : ContentView
{
        /// <summary>
        /// Because e is declared TextItem10?, the type pattern here only tests for null: a null
        /// item gives (null, false), so callers can tell a missing item from an item whose Text is
        /// null, which gives (null, true).
        /// </summary>
        private static (string?, bool) GetText(TextItem10? e) => e is TextItem10 es ? (es.Text, true) : (null, false);
        /// <summary>
        /// With a null item the write does nothing instead of throwing, and nothing reports that
        /// the value was dropped.
        /// </summary>
        private static void SetText(TextItem10? e, string s) { if (e is TextItem10 es) es.Text = s; }
        /// <summary>
        /// Returns the item unchanged, including null, so this is the same object GetText reads
        /// from and SetText writes to.
        /// </summary>
        private static object? TextSource(TextItem10? e) => e;

        /// <summary>
        /// Same pattern as the Text triple, aimed at Text2; a null item again gives (null, false).
        /// </summary>
        private static (string?, bool) GetText2(TextItem10? e) => e is TextItem10 es ? (es.Text2, true) : (null, false);
        private static void SetText2(TextItem10? e, string s) { if (e is TextItem10 es) es.Text2 = s; }
        private static object? Text2Source(TextItem10? e) => e;

        /// <summary>
        /// From here the groups are numbered 3 through 9, and each number has a Title, Text, Marker
        /// and Description triple over the matching property.
        /// </summary>
        private static (string?, bool) GetTitle3(TextItem10? e) => e is TextItem10 es ? (es.Title3, true) : (null, false);
        private static void SetTitle3(TextItem10? e, string s) { if (e is TextItem10 es) es.Title3 = s; }
        private static object? Title3Source(TextItem10? e) => e;

        private static (string?, bool) GetText3(TextItem10? e) => e is TextItem10 es ? (es.Text3, true) : (null, false);
        private static void SetText3(TextItem10? e, string s) { if (e is TextItem10 es) es.Text3 = s; }
        private static object? Text3Source(TextItem10? e) => e;

        /// <summary>
        /// Marker values are bool, so the fallback is (false, false); without the second flag a
        /// null item could not be told from an item whose Marker3 is false, since both put false
        /// first.
        /// </summary>
        private static (bool, bool) GetMarker3(TextItem10? e) => e is TextItem10 es ? (es.Marker3, true) : (false, false);
        private static void SetMarker3(TextItem10? e, bool s) { if (e is TextItem10 es) es.Marker3 = s; }
        private static object? Marker3Source(TextItem10? e) => e;

        /// <summary>
        /// Closes group 3; Description3 is read and written exactly like Title3 and Text3.
        /// </summary>
        private static (string?, bool) GetDescription3(TextItem10? e) => e is TextItem10 es ? (es.Description3, true) : (null, false);
        private static void SetDescription3(TextItem10? e, string s) { if (e is TextItem10 es) es.Description3 = s; }
        private static object? Description3Source(TextItem10? e) => e;


        /// <summary>
        /// Group 4 repeats group 3 member for member, with each property name ending in 4; a change
        /// to the pattern has to be repeated in each of the seven numbered groups to keep them
        /// alike.
        /// </summary>
        private static (string?, bool) GetTitle4(TextItem10? e) => e is TextItem10 es ? (es.Title4, true) : (null, false);
        private static void SetTitle4(TextItem10? e, string s) { if (e is TextItem10 es) es.Title4 = s; }
        private static object? Title4Source(TextItem10? e) => e;

        private static (string?, bool) GetText4(TextItem10? e) => e is TextItem10 es ? (es.Text4, true) : (null, false);
        private static void SetText4(TextItem10? e, string s) { if (e is TextItem10 es) es.Text4 = s; }
        private static object? Text4Source(TextItem10? e) => e;

        /// <summary>
        /// For a non-null item whose Marker4 is true this returns (true, true); for null it returns
        /// (false, false).
        /// </summary>
        private static (bool, bool) GetMarker4(TextItem10? e) => e is TextItem10 es ? (es.Marker4, true) : (false, false);
        private static void SetMarker4(TextItem10? e, bool s) { if (e is TextItem10 es) es.Marker4 = s; }
        private static object? Marker4Source(TextItem10? e) => e;

        private static (string?, bool) GetDescription4(TextItem10? e) => e is TextItem10 es ? (es.Description4, true) : (null, false);
        /// <summary>
        /// A null item leaves everything unchanged here, as with every setter in this class.
        /// </summary>
        private static void SetDescription4(TextItem10? e, string s) { if (e is TextItem10 es) es.Description4 = s; }
        private static object? Description4Source(TextItem10? e) => e;

        /// <summary>
        /// Group 5 begins; its Source methods, like all the others, return the item and not the
        /// property, so they differ only in name.
        /// </summary>
        private static (string?, bool) GetTitle5(TextItem10? e) => e is TextItem10 es ? (es.Title5, true) : (null, false);
        private static void SetTitle5(TextItem10? e, string s) { if (e is TextItem10 es) es.Title5 = s; }
        private static object? Title5Source(TextItem10? e) => e;

        private static (string?, bool) GetText5(TextItem10? e) => e is TextItem10 es ? (es.Text5, true) : (null, false);
        private static void SetText5(TextItem10? e, string s) { if (e is TextItem10 es) es.Text5 = s; }
        private static object? Text5Source(TextItem10? e) => e;

        /// <summary>
        /// Unlike the string setters, this takes a bool, so a Marker can only be set true or false,
        /// never null.
        /// </summary>
        private static (bool, bool) GetMarker5(TextItem10? e) => e is TextItem10 es ? (es.Marker5, true) : (false, false);
        private static void SetMarker5(TextItem10? e, bool s) { if (e is TextItem10 es) es.Marker5 = s; }
        private static object? Marker5Source(TextItem10? e) => e;

        private static (string?, bool) GetDescription5(TextItem10? e) => e is TextItem10 es ? (es.Description5, true) : (null, false);
        private static void SetDescription5(TextItem10? e, string s) { if (e is TextItem10 es) es.Description5 = s; }
        private static object? Description5Source(TextItem10? e) => e;

        /// <summary>
        /// Group 6 begins, with the same null check on each member.
        /// </summary>
        private static (string?, bool) GetTitle6(TextItem10? e) => e is TextItem10 es ? (es.Title6, true) : (null, false);
        private static void SetTitle6(TextItem10? e, string s) { if (e is TextItem10 es) es.Title6 = s; }
        private static object? Title6Source(TextItem10? e) => e;

        private static (string?, bool) GetText6(TextItem10? e) => e is TextItem10 es ? (es.Text6, true) : (null, false);
        private static void SetText6(TextItem10? e, string s) { if (e is TextItem10 es) es.Text6 = s; }
        private static object? Text6Source(TextItem10? e) => e;

        private static (bool, bool) GetMarker6(TextItem10? e) => e is TextItem10 es ? (es.Marker6, true) : (false, false);
        private static void SetMarker6(TextItem10? e, bool s) { if (e is TextItem10 es) es.Marker6 = s; }
        private static object? Marker6Source(TextItem10? e) => e;

        private static (string?, bool) GetDescription6(TextItem10? e) => e is TextItem10 es ? (es.Description6, true) : (null, false);
        private static void SetDescription6(TextItem10? e, string s) { if (e is TextItem10 es) es.Description6 = s; }
        private static object? Description6Source(TextItem10? e) => e;

        /// <summary>
        /// Group 7 begins; Title7 through Description7 follow the same shape.
        /// </summary>
        private static (string?, bool) GetTitle7(TextItem10? e) => e is TextItem10 es ? (es.Title7, true) : (null, false);
        private static void SetTitle7(TextItem10? e, string s) { if (e is TextItem10 es) es.Title7 = s; }
        private static object? Title7Source(TextItem10? e) => e;

        private static (string?, bool) GetText7(TextItem10? e) => e is TextItem10 es ? (es.Text7, true) : (null, false);
        private static void SetText7(TextItem10? e, string s) { if (e is TextItem10 es) es.Text7 = s; }
        private static object? Text7Source(TextItem10? e) => e;

        private static (bool, bool) GetMarker7(TextItem10? e) => e is TextItem10 es ? (es.Marker7, true) : (false, false);
        private static void SetMarker7(TextItem10? e, bool s) { if (e is TextItem10 es) es.Marker7 = s; }
        private static object? Marker7Source(TextItem10? e) => e;

        private static (string?, bool) GetDescription7(TextItem10? e) => e is TextItem10 es ? (es.Description7, true) : (null, false);
        private static void SetDescription7(TextItem10? e, string s) { if (e is TextItem10 es) es.Description7 = s; }
        private static object? Description7Source(TextItem10? e) => e;

        /// <summary>
        /// Group 8 begins, identical in form to groups 3 through 7.
        /// </summary>
        private static (string?, bool) GetTitle8(TextItem10? e) => e is TextItem10 es ? (es.Title8, true) : (null, false);
        private static void SetTitle8(TextItem10? e, string s) { if (e is TextItem10 es) es.Title8 = s; }
        private static object? Title8Source(TextItem10? e) => e;

        private static (string?, bool) GetText8(TextItem10? e) => e is TextItem10 es ? (es.Text8, true) : (null, false);
        private static void SetText8(TextItem10? e, string s) { if (e is TextItem10 es) es.Text8 = s; }
        private static object? Text8Source(TextItem10? e) => e;

        private static (bool, bool) GetMarker8(TextItem10? e) => e is TextItem10 es ? (es.Marker8, true) : (false, false);
        private static void SetMarker8(TextItem10? e, bool s) { if (e is TextItem10 es) es.Marker8 = s; }
        private static object? Marker8Source(TextItem10? e) => e;

        private static (string?, bool) GetDescription8(TextItem10? e) => e is TextItem10 es ? (es.Description8, true) : (null, false);
        private static void SetDescription8(TextItem10? e, string s) { if (e is TextItem10 es) es.Description8 = s; }
        private static object? Description8Source(TextItem10? e) => e;

        /// <summary>
        /// Group 9 begins, the highest index this class covers.
        /// </summary>
        private static (string?, bool) GetTitle9(TextItem10? e) => e is TextItem10 es ? (es.Title9, true) : (null, false);
        private static void SetTitle9(TextItem10? e, string s) { if (e is TextItem10 es) es.Title9 = s; }
        private static object? Title9Source(TextItem10? e) => e;

        private static (string?, bool) GetText9(TextItem10? e) => e is TextItem10 es ? (es.Text9, true) : (null, false);
        private static void SetText9(TextItem10? e, string s) { if (e is TextItem10 es) es.Text9 = s; }
        private static object? Text9Source(TextItem10? e) => e;

        private static (bool, bool) GetMarker9(TextItem10? e) => e is TextItem10 es ? (es.Marker9, true) : (false, false);
        private static void SetMarker9(TextItem10? e, bool s) { if (e is TextItem10 es) es.Marker9 = s; }
        private static object? Marker9Source(TextItem10? e) => e;

        /// <summary>
        /// Ends the list; as everywhere here, (value, true) means the item was present, even when
        /// the value itself is null.
        /// </summary>
        private static (string?, bool) GetDescription9(TextItem10? e) => e is TextItem10 es ? (es.Description9, true) : (null, false);
        private static void SetDescription9(TextItem10? e, string s) { if (e is TextItem10 es) es.Description9 = s; }
        private static object? Description9Source(TextItem10? e) => e;
}
