/*
 * Exposes the view's inner collection view and can clear fixed size requests on both the view and
 * that list.
 */
namespace GuiView.Libs.Views;

/// <summary>
/// 单个机场的信息视图
/// </summary>
public partial class AirportItemView : ContentView
{
	public AirportItemView()
	{
		InitializeComponent();
	}

	public CollectionView ListsView => RootCollectionView;

	public void ResetAllWidthHeightRequest()
	{
        // In MAUI, -1 means no requested size, so layout measures from content again.
        HeightRequest = -1;
        WidthRequest = -1;

        ListsView.HeightRequest = -1;
		ListsView.WidthRequest = -1;
    }
}
