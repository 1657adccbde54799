/*
 * Settings page that loads stored preferences into switches and sliders, writes each change back,
 * and lists tappable links to help and info pages. The constructor does all control work inside
 * one UI-thread callback. It first copies values from Prefers and PrefersBus into the controls,
 * then builds the Views1 link list, and only then attaches the slider drag-completed commands.
 * Switches write their preference on every toggle. Sliders write only when a drag ends, after the
 * value goes through Slider_OnValueChanged, which returns double.MaxValue to mean "nothing to
 * store". A tapped link is dispatched by its UserManualFlags tag.
 */
using System.Windows.Input;
using ClassLibs.ClassLib;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils.Classes;
using QLibUI.Utils.UIs;
using Microsoft.Maui.Controls.Xaml;
using Font = Microsoft.Maui.Graphics.Font;

// ReSharper disable InconsistentNaming
namespace BusStop.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PageSettings : ContentPage
{
#region Members

	/// <summary>
	/// Page name passed to every navigation call in Views1_Item_Tapped.
	/// </summary>
	private string PN { get; } = "PageSettings";
	/// <summary>
	/// Released in the catch of Views1_Item_Tapped.
	/// </summary>
	private ObjectLocker ClickLocker { get; set; } = new();

	private IxraTec.ForAllLibs.RtsControl RtsCtrl { get; } = new IxraTec.ForAllLibs.RtsControl(HKTrafficLibs.Rt.Ins);

#endregion
	public PageSettings()
	{
		this.InitializeComponent();

		try
		{
			HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
			{
				HKTrafficLibs.Rt.Ins.SetBackButtonNavigationBar(this, false);

				// Only watches get the explicit back button; its image click is routed to
				// OnButtonBackClicked.
				if (DeviceInfo.Current.Idiom == DeviceIdiom.Watch)
				{
					UIHelper.SetHasBackButton(this, true);
					Img.Clicked += OnButtonBackClicked;
				}

				// Controls are filled before the slider commands are attached, so these
				// assignments do not run the slider persistence logic.
				SwRotateMap.IsToggled = HKTrafficLibs.Prefers.Ins.IsRotateMap;
				SliderNearbyStationDistanceRange.Value = HKTrafficLibs.Prefers.Ins.NearbyStationDistanceRange;
				SwAdvanceSearch.IsToggled = HKTrafficLibs.Prefers.Ins.IsAdvanceSearch;
				
				SwAutoSelectTheRecordedRoute.IsToggled = HKTrafficLibs.PrefersBus.Ins.IsAutoSelectTheRecordedRoute;

				// Slider.Value is double, so stored values are converted; MapPinSize is cast back
				// to float when saved.
				SliderFontScale.Value = Convert.ToDouble(HKTrafficLibs.Prefers.Ins.FontScale);
				SliderMapPinSize.Value = Convert.ToDouble(HKTrafficLibs.Prefers.Ins.MapPinSize);

				// Views1
				var texts = new List<TextItem>();
				// Tablets and TVs pass true to GetTextItems. On the GooglePlay branch this yields
				// the list without the OpenSource entry; on WinUI the argument is ignored.
				if (DeviceInfo.Idiom == DeviceIdiom.Tablet || DeviceInfo.Idiom == DeviceIdiom.TV)
				                {
					texts.AddRange(GetTextItems(true));
				}   
				else
				{
					texts.AddRange(GetTextItems(false));
				}
				
				// The list is cleared and hidden before it is rebuilt from the items chosen above.
				Views1.IsTitleVisible = true;
				Views1.Clear();
				Views1.IsVisible = false;
				// Rebuilding Views1 is awaited before the slider commands are assigned.
				await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync (this, async void () => { await Task.WhenAll(MakeViews1(texts)); }));

			


				// Slider
				SliderFontScale.DragCompletedCommand = SliderFontScale_DragCompletedCommand;
				// Commands fire only when a drag completes, so intermediate drag values are never
				// stored.
				SliderMapPinSize.DragCompletedCommand = SliderMapPinSize_DragCompletedCommand;
				SliderNearbyStationDistanceRange.DragCompletedCommand =
					SliderNearbyStationDistanceRange_DragCompletedCommand;

			});
		}
		catch (Exception)
		{
		}
	}


	/// <summary>
	/// Expression-bodied, so each read builds a new Command; it is read once, in the constructor.
	/// </summary>
	public ICommand SliderFontScale_DragCompletedCommand =>
		new Command(async void () =>
		{
			try
			{
				await HKTrafficLibs.Rt.Ins.UIAsync(async void () =>
				{
					// Step 0.1 for the font scale.
					var value = Slider_OnValueChanged(SliderFontScale, SliderFontScale.Value, 0.1);
					// double.MaxValue is the "no result" marker from Slider_OnValueChanged; in
					// that case nothing is stored.
					if (value != double.MaxValue)
					{
						HKTrafficLibs.Prefers.Ins.FontScale = value;
						await Task.Delay(100);
						// Font sizes are first reset with scale 1, then 100 ms later with the
						// newly stored scale, which is read back from Prefers rather than taken
						// from the local value.
						HKTrafficLibs.Rt.ResetFixFontSizes(1);
						await Task.Delay(100);
						HKTrafficLibs.Rt.ResetFixFontSizes(HKTrafficLibs.Prefers.Ins.FontScale);
					}
				});
				return;
			}
			catch (Exception)
			{
			}
		});

	public ICommand SliderMapPinSize_DragCompletedCommand =>
		new Command(async void () =>
		{
			try
			{
				await HKTrafficLibs.Rt.Ins.UIAsync(() =>
				{
					var value = Slider_OnValueChanged(SliderMapPinSize, SliderMapPinSize.Value, 0.1);
					if (value != double.MaxValue)
					{
						// The preference is a float, so for example 1.2 is stored as 1.2f.
						HKTrafficLibs.Prefers.Ins.MapPinSize = (float)value;
					}
				});
				return;
			}
			catch (Exception)
			{
			}
		});

	public ICommand SliderNearbyStationDistanceRange_DragCompletedCommand =>
		new Command(async () =>
		{
			try
			{
				await HKTrafficLibs.Rt.Ins.UIAsync(() =>
				{
					// The distance slider uses a coarser step of 0.5 instead of 0.1.
					var step = .5;
					var value = Slider_OnValueChanged(SliderNearbyStationDistanceRange,
						SliderNearbyStationDistanceRange.Value, step);
					if (value != double.MaxValue)
					{
						// The stepped value is computed a second time from the same slider value
						// and step before it is stored.
						HKTrafficLibs.Prefers.Ins.NearbyStationDistanceRange =
							Slider_OnValueChanged(SliderNearbyStationDistanceRange,
								SliderNearbyStationDistanceRange.Value, step);
					}
				});
				return;
			}
			catch (Exception)
			{
			}
		});


	protected override void OnAppearing()
	{
		base.OnAppearing();

		try
		{
			HKTrafficLibs.Rt.Ins.UIMainThread(() => { });
		}
		catch (Exception)
		{
		}
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
	}

	protected override bool OnBackButtonPressed()
	{
		return base.OnBackButtonPressed();
	}


	// ------------------------------------
	// Event
	// ------------------------------------
	void OnButtonBackClicked(object? sender, EventArgs e)
	{
		try
		{
			// Forwards the watch back-button click to btnBack_OnClicked on the UI thread.
			HKTrafficLibs.Rt.Ins.UIMainThread(() => { btnBack_OnClicked(sender, e); });
		}
		catch
		{
		}
	}

	void SwRotateMap_Toggled(object? sender, ToggledEventArgs e)
	{
		try
		{
			// Written on every toggle, with no debounce.
			HKTrafficLibs.Prefers.Ins.IsRotateMap = e.Value;
		}
		catch (Exception)
		{
		}
	}

	void SwAdvanceSearch_Toggled(object? sender, ToggledEventArgs e)
	{
		try
		{
			HKTrafficLibs.Prefers.Ins.IsAdvanceSearch = e.Value;
		}
		catch (Exception)
		{
		}
	}

	void SwAutoSelectTheRecordedRoute_Toggled(object? sender, ToggledEventArgs e)
	{
		try
		{
			// This preference lives in PrefersBus, not Prefers.
			HKTrafficLibs.PrefersBus.Ins.IsAutoSelectTheRecordedRoute = e.Value;
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Returns the value passed through UIHelper.SliderStep with the given step. It returns
	/// double.MaxValue when sender is null or the step call throws, and every caller then skips
	/// storing.
	/// </summary>
	double Slider_OnValueChanged(Slider? sender, double newValue, double step)
	{
		var value = double.MaxValue;
		try
		{
			if (sender != null)
			{
				value = UIHelper.SliderStep(newValue, step);
			}
		}
		catch (Exception)
		{
		}

		return value;
	}

	
	
	
	
	
	
	

	// ------------------------------------
	// Variable
	// ------------------------------------
	TextItem[] GetTextItems(bool noAppSettingPage)
	{
		// The store defaults to GooglePlay and is MSStore only on WinUI; each item carries it in
		// Tag2.
		var platForm = AppPublishStore.GooglePlay;
		if (AppHelper.Platforms.WinUI)
		{
			platForm = AppPublishStore.MSStore;
		}
		// The MSStore list has Contact, ChangeHistory, Disclaimer and UserGuidance, whatever
		// noAppSettingPage is.
		if (platForm == AppPublishStore.MSStore)
		{
			return new[]
			{
				new TextItem
				{
					Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.Contact),
					Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.Contact, Tag2 = platForm,
				},
				new TextItem
				{
					Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.ChangeHistory),
					Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.ChangeHistory, Tag2 = platForm,
				},
				new TextItem
				{
					Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.Disclaimer),
					Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.Disclaimer, Tag2 = platForm,
				},
				new TextItem
				{
					Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.UserGuidance),
					Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.UserGuidance, Tag2 = platForm,
				}
			};
		}
		else
		{
			// for GooglePlay
			if (noAppSettingPage)
			{
				// With true: AppAdvanceSetting, ChangeHistory, Disclaimer and UserGuidance.
				return new[]
				{
					new TextItem
					{
						Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.AppAdvanceSetting),
						Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.AppAdvanceSetting, Tag2 = platForm,
					},
					new TextItem
					{
						Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.ChangeHistory),
						Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.ChangeHistory, Tag2 = platForm,
					},
					new TextItem
					{
						Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.Disclaimer),
						Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.Disclaimer, Tag2 = platForm,
					},
					new TextItem
					{
						Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.UserGuidance),
						Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.UserGuidance, Tag2 = platForm,
					}
				};
			}
			else
			{
				// With false, OpenSource is inserted second, giving five items.
				return new[]
				{
					new TextItem
					{
						Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.AppAdvanceSetting),
						Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.AppAdvanceSetting, Tag2 = platForm,
					},
					new TextItem
					{
						Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.OpenSource),
						Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.OpenSource, Tag2 = platForm,
					},
					new TextItem
					{
						Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.ChangeHistory),
						Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.ChangeHistory, Tag2 = platForm,
					},
					new TextItem
					{
						Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.Disclaimer),
						Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.Disclaimer, Tag2 = platForm,
					},
					new TextItem
					{
						Text = HKTrafficLibs.Rt.Ins.Res.Get(HKTrafficFaceLibs.FaceLibs.UserManualFlags.UserGuidance),
						Tag = HKTrafficFaceLibs.FaceLibs.UserManualFlags.UserGuidance, Tag2 = platForm,
					}
				};
			}
		}
	}

#region Views1
	private void Views1_Item_Tapped(object sender, EventArgs e)
	{
		var fn = $"{PN}.{nameof(Views1_Item_Tapped)} ";
		try
		{
			HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
			{
				// The sender is the tapped cell of Views1; its TextItem is the link.
				if (IxraTec.ForAllLibs.RtsControl.GetTappedSenderTextItem(sender) is TextItem ti)
				{
					// Items whose tag is not a UserManualFlags value are ignored. Flags without a
					// branch here, such as OpenSource, also do nothing when tapped.
					if (ti.Tag is HKTrafficFaceLibs.FaceLibs.UserManualFlags flag)
					{
						if (flag == HKTrafficFaceLibs.FaceLibs.UserManualFlags.Disclaimer)
						{
							HKTrafficLibs.Rt.Ins.UserDislcaimerGoTo(PN);
						}
						else if (flag == HKTrafficFaceLibs.FaceLibs.UserManualFlags.UserGuidance)
						{
							HKTrafficLibs.Rt.Ins.UserManualGoTo(PN);
						}
						else if (flag == HKTrafficFaceLibs.FaceLibs.UserManualFlags.Contact)
						{
							HKTrafficLibs.Rt.Ins.UserGoContact(PN);
						}
						else if (flag == HKTrafficFaceLibs.FaceLibs.UserManualFlags.ChangeHistory)
						{
							HKTrafficLibs.Rt.Ins.UserChangeHistoryGoTo(PN);
						}
						else if (flag == HKTrafficFaceLibs.FaceLibs.UserManualFlags.AppAdvanceSetting)
						{
							// AppAdvanceSetting opens the system settings page rather than an
							// in-app page.
							GoPage(PN);
						}
					}

				}
			});

		}
		catch (Exception)
		{
			ObjectLocker.UnLocked(ClickLocker);
		}
	}

	/// <summary>
	/// Opens the app's page in the system settings (permissions and the like).
	/// </summary>
	void GoPage(string fromPage)
	{
		AppInfo.Current.ShowSettingsUI();
	}

	async Task MakeViews1(IList<TextItem> src)
	{
		await HKTrafficLibs.Rt.Ins.UIAsync(() =>
		{
			// Style key used for the text of every item in the list.
			var fontSizeKind = "FontSize_Title3";
			// Builds one child per TextItem and wires Views1_Item_Tapped as the tap handler for
			// each.
			Views1.MakeChildren(src, true, 1, fontSizeKind, Views1_Item_Tapped, 0);
		});
		return;
	}
#endregion

	private void SwHomePressForwardToCloseTheProgram_Toggled(object sender, ToggledEventArgs e)
	{
		try
		{
			// Written on every toggle; the constructor does not load this preference into a
			// control.
			HKTrafficLibs.Prefers.Ins.IsHomePressForwardToCloseTheProgram = e.Value;
		}
		catch (Exception)
		{
		}
	}
}
