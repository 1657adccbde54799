/*
 * Returns the TextTag list bound as a Picker's source, or an empty list when the picker is empty
 * or bound to something else.
 */
using ClassLibs.ClassLib;

using Microsoft.Maui.Controls;

using System.Collections.Generic;

namespace IxraTec.ForAllLibs.BusForAllLibs;

public class BusControllerMasterBase
{
    public static List<TextTag> GetAllItems(Picker ctrl)
    {
        List<TextTag> items = new();

        if (ctrl.Items is null || ctrl.Items.Count <= 0)
            return items;

        // Hands back the bound list instance itself, not a copy.
        if (ctrl.ItemsSource is List<TextTag> all)
            return all;

        return items;
    }
}
