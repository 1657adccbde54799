/*
 * Nested color resource class that refreshes Android resource ID values when first used.
 */
#pragma warning disable 1591

namespace BusStop
{
	public partial class Resource
	{
		
		public partial class Color
		{
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, so no instances can be created.
			/// </summary>
			private Color()
			{
			}
		}
	}
}
#pragma warning restore 1591
