/*
 * Carries the outcome of an items-layout calculation: Chi and Eng span counts, orientation and a
 * success flag.
 */
using Microsoft.Maui.Controls;

namespace GuiView.Libs.Runtimes
{
    public class ItemsLayoutResult
    {
        public int ChiSpan { get; set; }

        public int EngSpan { get; set; }

        public bool IsHorizontal { get; set; }

        public bool IsOK { get; set; }

    }
}
