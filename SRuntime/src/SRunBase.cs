/*
 * Provides static helpers for runtime pages: font sizes that depend on the device, a short fade
 * effect, pass-throughs that run delegates on the UI thread through UIHelper, and formatting for
 * titled argument lists. The font-size members pick a base size by checking the device idiom in a
 * fixed order and then add a fixed offset of 4. GetStrings builds its text through ParamsToString.
 * The only instance member is a fixed title color.
 */
using DefineLibs.EnumDefines;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SRuntime.Runtimes;

public abstract class SRunBase
{


	/// <summary>
	/// 數字的預設顯示字型大小
	/// </summary>
	public static double LabelTextFontSizeDefault
	{
		get
		{
			// Idioms are tested from Watch downward, so the first match wins. A phone gives 14 + 4
			// = 18, and any idiom not listed falls back to the phone size.
			var offsetFix = 4;

			if (AppHelper.Idioms.Watch)
			{
				return 10 + offsetFix;
			}
			else if (AppHelper.Idioms.Phone)
			{
				return 14 + offsetFix;
			}
			else if (AppHelper.Idioms.TV)
			{
				return 24 + offsetFix;
			}
			else if (AppHelper.Idioms.Tablet)
			{
				return 24 + offsetFix;
			}
			else if (AppHelper.Idioms.Desktop)
			{
				return 24 + offsetFix;
			}
			else
			{
				return 14 + offsetFix;
			}
		}
	}


	private static double AddOrDev(double src, double addOrDev, bool dev = false)
	{
		if (dev)
			return src - addOrDev;
		else
			return src + addOrDev;
	}

	/// <summary>
	/// 數字的預設顯示字型大小
	/// </summary>
	public static double SetFontSizeDefault(double addOrDev, bool dev = false)
	{
		var offsetFix = 4;
		if (AppHelper.Idioms.Watch)
		{
			return AddOrDev(10 + offsetFix, addOrDev, dev);
		}
		else if (AppHelper.Idioms.Phone)
		{
			return AddOrDev(14 + offsetFix, addOrDev, dev);
		}
		else if (AppHelper.Idioms.Tablet || AppHelper.Idioms.Desktop || AppHelper.Idioms.TV)
		{
			// Uses the same base sizes as LabelTextFontSizeDefault and then shifts them. On a
			// tablet, addOrDev 2 with dev true gives 24 + 4 - 2 = 26.
			return AddOrDev(24 + offsetFix, addOrDev, dev);
		}
		else
		{
			return AddOrDev(14 + offsetFix, addOrDev, dev);
		}
	}



	public static async System.Threading.Tasks.Task LabelEffectFadeTo(Microsoft.Maui.Controls.View view)
	{
		// Dims the view to 70% opacity and then restores it, 100 ms each. The two fades are
		// awaited in sequence, so the call completes after about 200 ms.
		await view.FadeTo(0.7, 100);
		await view.FadeTo(1, 100);
	}


	public static void UIMainThread(Action action)
	{
		UIHelper.UIMainThread(action);
	}


	/// <summary>
	/// 非同步執行委派
	/// </summary>
	public static async System.Threading.Tasks.Task UIAsync(Action action)
	{
		await UIHelper.UIAsync(action);
	}


	/// <summary>
	/// 非同步執行委派
	/// </summary>
	public static async System.Threading.Tasks.Task UIAsync(Microsoft.Maui.Controls.VisualElement ctrl, Action action)
	{
		await UIHelper.UIAsync(ctrl, action);
	}

	/// <summary>
	/// 非同步執行委派
	/// </summary>
	public static async System.Threading.Tasks.Task UIAsync(Microsoft.Maui.Controls.Element ctrl, Action action)
	{
		await UIHelper.UIAsync(ctrl, action);
	}

	/// <summary>
	/// 同步執行委派
	/// </summary>
	public static void UIThread(Microsoft.Maui.Controls.VisualElement ctrl, Action action)
	{
		UIHelper.UIThread(ctrl, action);
	}

	/// <summary>
	/// 同步執行委派
	/// </summary>
	public static void UIThread(Microsoft.Maui.Controls.Element ctrl, Action action)
	{
		UIHelper.UIThread(ctrl, action);
	}



	public Color TitleControlColor { get; } = Microsoft.Maui.Graphics.Color.FromArgb("#B6B6B6");


	public static double FormatUnit(double src, int unit = 0)
	{
		// Zero and negative inputs return 0 without reaching ValueHelper.Format; for example, -3
		// gives 0.
		if (src <= 0)
			return 0;

		return ValueHelper.Format(src, unit);
	}




	public static string ParamsToString(params Object[] src)
	{
		if (src == null)
			return string.Empty;

		if (src.Length == 0)
			return string.Empty;

		string result = string.Empty;
		var Paramlist = src.ToList();
		int offset = 0;
		// Every element, including the first and the last, gets a trailing ", ". Null elements add
		// nothing, because string concatenation treats null as empty.
		foreach (var param in Paramlist)
		{
			if (offset == 0)
			{
				result += string.Empty + param + ", ";
			}
			else if (offset == src.Length - 1)
			{
				result += string.Empty + param + ", ";
			}
			else
			{
				result += string.Empty + param + ", ";
			}

			offset++;
		}

		// Strips the final separator: (1, "a") builds "1, a, " and ends as "1, a".
		result = result.TrimEnd(' ');
		result = result.TrimEnd(',');

		return result;
	}



	internal static string GetString(Object title, Object src, bool addNewLine)
	{
		if (addNewLine)
			return string.Empty + title + ": " + src + Environment.NewLine;
		else
			return string.Empty + title + ": " + src;
	}

	public static string GetStrings(Object title, params Object[] src)
	{
		// Unlike GetString, the result always ends with a newline. A title "X" with arguments 1
		// and 2 gives "X: 1, 2" followed by the newline.
		return (string.Empty + title + ": " + ParamsToString(src) + Environment.NewLine);
	}

}
