/*
 * Holds style resource IDs, refreshed through the Android runtime on first use of the class.
 */
#pragma warning disable 1591

namespace QUAVIVIA.Droid
{
	public partial class Resource
	{
		public partial class Style
		{
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, so the class cannot be instantiated.
			/// </summary>
			private Style()
			{
			}
			
		}
	}
}
#pragma warning restore 1591
