/*
 * Lists Bible versions by integer id; KJV, value 0, is the default version in AppConstants.
 */
namespace QUAVIVIA.Core.Support.Enums {
	public enum BibleVersionEnum {
		KJV = 0,
		NIV = 1,
	}
}
