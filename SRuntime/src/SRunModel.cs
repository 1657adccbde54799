/*
 * Defines a view model that loads localized strings through a ResourceManagerLocalized, built from
 * a resource class's full name and the assembly of a given page type. It also defines enums that
 * tag how search methods were triggered, which data source they use and which part of a route a
 * result targets. A derived class must call one CreateBase overload before Get, because Get reads
 * the manager that CreateBase creates.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using System;
using System.Reflection;

namespace SRuntime.Runtimes;

public class RTResBase : ViewModelBase, EvroLio.Utils.IFaces.IRTResBase
{

	string resourceFullClassName = string.Empty;
	private string ResourceFullClassName
	{
		get { return resourceFullClassName; }
		set { SetProperty(ref resourceFullClassName, value); }
	}



	EvroLio.Utils.ResourceManagerLocalized resLocalized = null;
	protected EvroLio.Utils.ResourceManagerLocalized ResLocalized
	{
		get { return resLocalized; }
		private set { SetProperty(ref resLocalized, value); }
	}




	protected RTResBase()
	{
	}


	protected void CreateBase(Type resourcesClass, Type typeOfMainPage)
	{
		this.ResourceFullClassName = resourcesClass.FullName;

		// Only the first CreateBase call builds the manager. A later call still overwrites
		// ResourceFullClassName but keeps the existing manager and its resource name.
		if (ResLocalized == null)
		{
			this.ResLocalized = new ResourceManagerLocalized(ResourceFullClassName, typeOfMainPage.GetTypeInfo().Assembly);
			this.ResLocalized.PropertyChanged += RC_PropertyChanged;
		}
	}

	protected void CreateBase(Type resourcesClass, Type typeOfMainPage, System.Globalization.CultureInfo info)
	{
		this.ResourceFullClassName = resourcesClass.FullName;

		if (ResLocalized == null)
		{
			this.ResLocalized = new ResourceManagerLocalized(ResourceFullClassName, typeOfMainPage.GetTypeInfo().Assembly, info);
			this.ResLocalized.PropertyChanged += RC_PropertyChanged;
		}
	}


	private void RC_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
	{

	}


	public string Get(string key)
	{
		// Prefixing string.Empty turns a null lookup result into an empty string.
		return string.Empty + ResLocalized[key];
	}
}

/// <summary>
/// 搜尋資訊
/// </summary>
public enum MethodTypeSearchFlags
{
	Normal,
	FromSearch,
	FromMap,
	// Other names the pages use: each its own value, but for Init (Normal), Search (FromSearch),
	// Map (FromMap), and the MTR page's MTR_LineID (All) and SearchTextBox (UID).
	None, BusV1, StationAllRoute, Params, ParamSearch, Page3_Write,
	SearchNone, SearchAll, RailStation, NearStop,
	IsSearchClick, IsSearchByParamClick, Free,
	All, UID, Without, LevenshteinDistance, Default, Unknown,
	/// <summary>
	/// Because each alias shares its target's value, a switch cannot list both as case labels, for
	/// example Init and Normal.
	/// </summary>
	Init = Normal, Search = FromSearch, Map = FromMap, MTR_LineID = All, SearchTextBox = UID,
}


/// <summary>
/// 方法是由甚麼觸發的
/// </summary>
public enum MethodTypeFlags
{
	UIButtonClicked,
}

/// <summary>
/// 搜尋的資料來源
/// </summary>
public enum SearchDataTypeFlags
{
	None,
	CTB,
	KMB,
	LWB,
	NLB,
	MTR,
	LRT,
	Gmb,
	NWFB,
	LRTFeeder,
	AllBus_OthersGravity, OnlyOnlineFileData, OnlyOfflineFileData, Both,
}


/// <summary>
/// 區別搜尋的目標結果類型
/// </summary>
public enum BusSearchResultRouteType
{
	None,
	Route,
	StartingPoint,
	EndPoint,
	StartPoint = StartingPoint,
}
