/*
 * Groups string constants in nested classes: font family names, page names for navigation, and
 * settings for the remote database service. Navigation.Master, Nav and Preparation match the
 * segments of the absolute path "/MasterDetail/Navigation/Preparation" that the welcome page
 * navigates to. The RESTService names from Version to Answers match the parts of the DatabaseModel
 * that CreateDatabaseAsync inserts. Because every member is a const, the values are built into
 * each place that uses them.
 */
using System;
using Xamarin.Forms;
using QUAVIVIA.Core.Support.Enums;
using QUAVIVIA.Core.Models;

namespace QUAVIVIA.Core.Support.Constants
{
    public static class Constants
    {
        public class FontConstants
        {
            public const string RegularFont = "Lato-Regular";
            public const string BoldFont = "Lato-Bold";
            public const string BoldItalicFont = "Lato-BoldItalic";
            public const string ItalicFont = "Lato-Italic";
            public const string RegularCenturySchoolbook = "CenturySchoolbook";
            public const string BoldItalicCenturySchoolbook = "CenturySchoolbook-BoldItalic";
            public const string BoldCenturySchoolbook = "CenturySchoolbook-Bold";
            public const string ItalicCenturySchoolbook = "CenturySchoolbook-Italic";
        }

        /// <summary>
        /// Each value is a page name, so it has to match the name under which that page is
        /// registered for navigation.
        /// </summary>
        public class Navigation
        {
            public const string Nav = "Navigation";
            public const string Master = "MasterDetail";
            public const string Settings = "Settings";
            public const string TestDriver = "TestDriver";
            public const string Preparation = "Preparation";
            public const string Introduction = "Introduction";
            public const string Gospels = "Gospels";
            public const string Acts = "Acts";
            public const string Acts2 = "ActsTwo";
            public const string Epistles = "Epistles";
            public const string Conclusion = "Conclusion";
            public const string Supplemental = "Supplemental";
            public const string About = "About";
            public const string Welcome = "Welcome";
            public const string Root = "Root";
        }

        /// <summary>
        /// Besides the root address, this holds the app's identifier and name, then one key for
        /// each part of the downloaded database.
        /// </summary>
        public static class RESTService
        {
            public const string MobileAppID = "1";
            public const string MobileAppName = "QUAVIVIA";

            public const string RootURL = "https://realtime-db.example/";
            public const string Version = "Version";
            public const string BibleVersionOptions = "BibleVersionOptions";
            public const string ScriptureContent = "ScriptureContent";
            public const string LanguageOptions = "LanguageOptions";
            public const string StudyContent = "StudyContent";
            public const string Answers = "Answers";
        }
    }
}
