/*
 * Holds shared constants: default language and Bible version ids, the storage key names for the
 * selected language and version, and the app label.
 */
namespace QUAVIVIA.Core.Helpers {

	public static class AppConstants {
		public const int DefaultLanguageId = 0;
		public const int DefaultBibleVersionId = (int)Support.Enums.BibleVersionEnum.KJV;

		public const string SelectedLanguageKey = "SelectedLanguageKey";
		public const string SelectedBibleVersionKey = "SelectedBibleVersionKey";

		public const string AppLabel = "QUAVIVIA";
	}
}
