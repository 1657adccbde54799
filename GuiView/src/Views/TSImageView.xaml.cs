/*
 * Defines a MAUI ContentView whose constructor builds its layout from the paired XAML markup.
 */
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using Microsoft.Maui.Controls;

namespace GuiView.Libs.Views;

public partial class TSImageView : ContentView
{
	public TSImageView()
	{
		InitializeComponent();
	}
}
