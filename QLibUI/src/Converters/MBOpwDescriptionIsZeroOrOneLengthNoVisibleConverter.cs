/*
 * Decides visibility from a multi-binding. It returns false when any TextItem10 among the values
 * has the description named by CompareText shorter than two characters after trimming, and true
 * otherwise. CompareText selects one of the nine Description properties by exact, case-sensitive
 * name, and values of other types are ignored. A null array, a blank CompareText or a name
 * matching no case all give true. A private Trim helper makes null descriptions count as empty.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

using ClassLibs.ClassLib;

namespace QLibUI.Utils.Converters
{
    public class MBOpwDescriptionIsZeroOrOneLengthNoVisibleConverter: IMultiValueConverter
    {
        /// <summary>
        /// Must hold a property name such as Description3; it is trimmed before comparing.
        /// </summary>
        public string CompareText { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return true;
            }
            // Concatenating with string.Empty turns a null CompareText into an empty string, so
            // Trim cannot throw.
            var compareText = (string.Empty + CompareText).Trim();
            if(string.IsNullOrWhiteSpace(compareText))
            {
                return true;
            }
            foreach (var single in values)
            {
                // Every TextItem10 in the values is checked, and the first one that fails the
                // length test ends the loop with false.
                if (single is TextItem10 opwItem )
                {
                    if(!string.IsNullOrWhiteSpace(compareText))
                    {
                        switch (compareText)
                        {
                            // Each case uses nameof, so renaming a Description property keeps the
                            // case label in step with it.
                            case nameof(TextItem10.Description1):
                                // A length below two means empty, whitespace or one character. For
                                // example, " x " trims to "x", which has length 1 and gives false.
                                if(Trim(opwItem.Description1).Length < 2)
                                {
                                    return false;
                                }
                                break;
                            case nameof(TextItem10.Description2):
                                if(Trim(opwItem.Description2).Length < 2)
                                {
                                    return false;
                                }
                                break;
                            case nameof(TextItem10.Description3):
                                if(Trim(opwItem.Description3).Length < 2)
                                {
                                    return false;
                                }
                                break;
                            case nameof(TextItem10.Description4):
                                if (Trim(opwItem.Description4).Length < 2)
                                {
                                    return false;
                                }
                                break;
                            case nameof(TextItem10.Description5):
                                if (Trim(opwItem.Description5).Length < 2)
                                {
                                    return false;
                                }
                                break;
                            case nameof(TextItem10.Description6):
                                if (Trim(opwItem.Description6).Length < 2)
                                {
                                    return false;
                                }
                                break;
                            case nameof(TextItem10.Description7):
                                if (Trim(opwItem.Description7).Length < 2)
                                {
                                    return false;
                                }
                                break;
                            case nameof(TextItem10.Description8):
                                if (Trim(opwItem.Description8).Length < 2)
                                {
                                    return false;
                                }
                                break;
                            case nameof(TextItem10.Description9):
                                if (Trim(opwItem.Description9).Length < 2)
                                {
                                    return false;
                                }
                                break;
                        }
                    }
                }
            }

            // Reached when no checked item failed, including when the values held no TextItem10 at
            // all.
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return targetTypes;
        }

        /// <summary>
        /// Null-safe trim: null becomes an empty string, so a missing description has length 0.
        /// </summary>
        private string Trim(string src)
        {
            return (string.Empty + src).Trim();
        }
    }
}
