using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.MtrLibs.LRT
{
	/// <summary>
	/// UIMenuText 是顯示於 下拉Menu 的物件項目.
	/// </summary>
	public class UIMenuText
		: TextItem
		, IEqualityComparer<UIMenuText>
	{
		/// <summary>
		/// UIMenuText 是顯示於 下拉Menu 的物件項目.
		/// </summary>
		public UIMenuText()
			: base()
		{ }

		/// <summary>
		/// UIMenuText 是顯示於 下拉Menu 的物件項目.
		/// </summary>
		public UIMenuText(
			  string t
			, ResMenuLRTs m)
			: base(t)
		{
			Menu = m;
		}

		/// <summary>
		/// UIMenuText 是顯示於 下拉Menu 的物件項目.
		/// </summary>
		public UIMenuText(UIMenuText other)
			: this()
		{
			// Text and Menu are the two values that Equals and GetHashCode compare.
			Text = other.Text;
			Menu = other.Menu;
		}

		#region Props

		/// <summary>
		/// 常量.
		/// </summary>
		private ResMenuLRTs menu;
		/// <summary>
		/// 常量.
		/// </summary>
		[JsonIgnore]
		public ResMenuLRTs Menu {
			get { return menu; }
			set { menu = value; OnPropertyChanged("Menu"); }
		}
		#endregion
		#region Compare

		/// <summary>
		/// 2021-10-03 檢評 自訂數值, 自訂常量 的類別 是 否相同.
		/// </summary>
		public bool Equals(UIMenuText x, UIMenuText y)
		{
			if ((y == null) && (x == null)) {
				return true;
			}

			if (x == null || y == null) {
				return false;
			}

			if (x.Text != y.Text) {
				return false;
			}

			// Compares the enum values.
			if (x.Menu != y.Menu) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// 2021-10-03 依照 檢評 自訂数值, 自訂常数.
		/// </summary>
		public int GetHashCode(UIMenuText obj)
		{
			if (obj is null) {
				return 0;
			}

			int hRet =
				17 + ViewModelBase.GetHash(obj.Text)
				;

			// Hashes this instance's Menu, not obj.Menu, so the result depends on the comparer as
			// well as the argument. Because * binds tighter than ^, this is (hRet * 23) ^ hash.
			return hRet * 23 ^ Menu.GetHashCode();
		}
		#endregion
	}
}
