/*
 * Drives tap selection for a stack layout by switching its visual-state-manager states named
 * "Selected", "UnSelected" and "Normal". The caller keeps the last selected layout in its own
 * variable and passes it by ref: OnTapped and ClearTapped first reset that previous layout, then
 * find the layout behind the tapped sender and store it as the new last one. OnTapped2 and
 * UnSelected instead set a state on one known layout without tracking anything. Get finds the
 * layout behind a sender without changing any state.
 */
using System;
using Microsoft.Maui.Controls;

namespace GuiView.Libs.Views
{
    /// <summary> 폼 형식으로 보여지는 상황에서 항목을 다른 모양으로 표시하고 또한 항목을 인식하기 위한 것 </summary>
    public class TappedStackLayout : StackLayout, ICloneable
    {
        /// <summary>
        /// Bindable flag with one-way default binding; within this class only UnSelectedStackLayout
        /// writes it, since the tap helpers change visual state alone.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
                BindableProperty.Create("IsSelected",
                    typeof(bool),
                    typeof(TappedStackLayout), defaultBindingMode: BindingMode.OneWay);

        /// <summary> 선택 여부 </summary>
        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }

        /// <summary> 터치시 </summary>
        /// <param name="sender"> TappedStackLayout </param>
        /// <param name="lastStack"> 마지막에 선택된 것 </param>
        /// <returns> 성공 여부 </returns>
        public static bool OnTapped(object? sender, ref TappedStackLayout? lastStack)
        {
            return OnTapped(sender, ref lastStack, "Selected");
        }

        /// <summary> 선택 해제 </summary>
        /// <param name="sender"> TappedStackLayout </param>
        /// <param name="lastStack"> 마지막에 선택된 것 </param>
        /// <returns> 성공 여부 </returns>
        public static bool ClearTapped(object? sender, ref TappedStackLayout? lastStack)
        {
            return OnTapped(sender, ref lastStack, "UnSelected");
        }

        /// <summary> 선택됨 여부를 체크 </summary>
        /// <param name="sender"> TappedStackLayout 객체 </param>
        /// <param name="lastStack"> 이전에 터치된 것 </param>
        /// <returns> 성공 여부 </returns>
        private static bool OnTapped(object? sender, ref TappedStackLayout? lastStack, string selectedOnUnSelected)
        {
            // The previous layout is reset before the sender is examined, so it ends up unselected
            // even when the sender is not recognised and false is returned; in that case lastStack
            // keeps its old reference.
            if (lastStack != null)
            {
                VisualStateManager.GoToState(lastStack, "UnSelected");
            }

            // Senders are resolved in order: the layout itself, a ContentView whose Content is the
            // layout, then a ViewCell whose View is such a ContentView. For ClearTapped the
            // resolved layout still becomes lastStack, only in the "UnSelected" state.
            if (sender is TappedStackLayout tappedStackLayout)
            {
                VisualStateManager.GoToState(tappedStackLayout, selectedOnUnSelected);
                lastStack = tappedStackLayout;
                return true;
            }

            if (sender is ContentView contentView)
            {
                if (contentView.Content is TappedStackLayout tappedStackLayout1)
                {
                    VisualStateManager.GoToState(tappedStackLayout1, selectedOnUnSelected);
                    lastStack = tappedStackLayout1;
                    return true;
                }
            }

            if (sender is ViewCell viewCell)
            {
                if (viewCell.View is ContentView contentView2)
                {
                    if (contentView2.Content is TappedStackLayout tappedStackLayout2)
                    {
                        VisualStateManager.GoToState(tappedStackLayout2, selectedOnUnSelected);
                        lastStack = tappedStackLayout2;
                        return true;
                    }
                }
            }

            if (sender is View view)
            {
                if (view is TappedStackLayout tappedStackLayout3)
                {
                    VisualStateManager.GoToState(tappedStackLayout3, selectedOnUnSelected);
                    lastStack = tappedStackLayout3;
                    return true;
                }
            }

            return false;
        }

        /// <summary> 이전 선택 상태를 해지 </summary>
        protected static void UnSelectedStackLayout(ref TappedStackLayout? lastStack)
        {
            if (lastStack != null)
            {
                // IsSelected is cleared only when GoToState reports success, and lastStack is left
                // pointing at the same layout rather than being set to null.
                if (VisualStateManager.GoToState(lastStack, "UnSelected") == true)
                    lastStack.IsSelected = false;
            }
        }

        /// <summary> 선택 된 TappedStackLayout을 가져옴 </summary>
        /// <param name="sender"> TappedStackLayout </param>
        /// <returns> TappedStackLayout </returns>
        public static TappedStackLayout? Get(object? sender)
        {
            // Unlike OnTapped, this does not unwrap a ViewCell, so a cell sender yields null.
            if (sender is TappedStackLayout tappedStackLayout)
            {
                return tappedStackLayout;
            }

            if (sender is ContentView contentView)
            {
                if (contentView.Content is TappedStackLayout tappedStackLayout1)
                {
                    return tappedStackLayout1;
                }
            }

            if (sender is View view)
            {
                if (view is TappedStackLayout tappedStackLayout2)
                {
                    return tappedStackLayout2;
                }
            }

            return null;
        }

        public static bool OnTapped2(TappedStackLayout? lastStack)
        {
            return OnTapped2(lastStack, "Selected");
        }

        public static bool UnSelected(TappedStackLayout? lastStack)
        {
            return OnTapped2(lastStack, "UnSelected");
        }

        private static bool OnTapped2(TappedStackLayout? lastStack, string selectedOrUnSelected)
        {
            if (lastStack != null)
            {
                // The layout is first moved to "Normal" and then to the requested state; only the
                // second call's result is returned. Other layouts are not touched, so the caller
                // must reset any earlier selection itself.
                VisualStateManager.GoToState(lastStack, "Normal");
                return VisualStateManager.GoToState(lastStack, selectedOrUnSelected);
            }
            return false;
        }

        #region ICloneable Members

        public object Clone()
        {
            // Shallow copy: reference-typed fields of the copy point to the same objects as the
            // original's.
            return MemberwiseClone();
        }

        #endregion
    }
}
