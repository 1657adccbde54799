/*
 * Exposes controls named in the XAML (a list, total price and item count labels, a checkout
 * button) as public properties, and clears explicit size requests on this view and its nested
 * list.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace GuiView.Libs.Views;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BuyChoosedButtonSet : ContentView
	{
        /// <summary>
        /// DataList
        /// </summary>
        public GridViewUserControl DataList => View1;

        /// <summary>
        /// 总价
        /// </summary>
        public Microsoft.Maui.Controls.Label LbPriceTotal => Lb;
        /// <summary>
        /// 总数
        /// </summary>
        public Microsoft.Maui.Controls.Label LbItemTotal => lbCount;
        /// <summary>
        /// 结账
        /// </summary>
        public Button OK => Btn;
        public BuyChoosedButtonSet()
		{
			// Assigns the named XAML elements, so View1, Lb, lbCount and Btn stay null until this
			// runs.
			InitializeComponent();
		}
		
		 public void ResetAllWidthHeightRequest()
        {
			// In MAUI, -1 means no size request, so layout measures the view itself.
			this.HeightRequest = -1;
            this.WidthRequest = -1;
            View1.ResetAllWidthHeightRequest();
        }

        public void ResetAllWidthHeightRequest(bool resetWidth, bool resetHeight)
        {
            if (resetWidth)
            {
                this.WidthRequest = -1;
            }
            if (resetHeight)
            {
                this.HeightRequest = -1;
            }
            // The same flags pass through, so the list resets only the dimensions reset here.
            View1.ResetAllWidthHeightRequest(resetWidth, resetHeight);
        }
    }
