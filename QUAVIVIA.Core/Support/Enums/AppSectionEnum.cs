/*
 * Numbers the app's sections with ids 0 through 13, from Nav and Welcome to Settings and Root,
 * with Test set apart at 100.
 */
namespace QUAVIVIA.Core.Support.Enums {
	public enum AppSectionEnum {
		Nav = 0,
		Welcome = 1,
		Preparation = 2,
		Introduction = 3,
		Gospels = 4,
		Acts = 5,
		Acts2 = 6,
		Epistles = 7,
		Conclusion = 8,
		Supplemental = 9,
		About = 10,
		Menu = 11,
		Settings = 12,
		Root = 13,
		Test = 100,
	}
}
