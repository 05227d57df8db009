/*
 * Runs the whole app through a PhoneSession and checks what its screen text shows. Each step
 * issues a command such as menu, type, pick, back or ok, or taps visible text, and names the text
 * to wait for. Publish edits the JSON document the database serves and Restart relaunches the app,
 * so content can change between launches.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace QUAVIVIA.Tests
{
    /// <summary>One short test a job, each through the app as MainActivity starts it.</summary>
    public class JobTests
    {
        /// <summary>
        /// The KJV wording of Ps119_130 as the welcome page shows it; the tests wait for it to know
        /// the app has loaded.
        /// </summary>
        const string KjvPsalm = "The entrance of thy words giveth light";
        /// <summary>
        /// ARGB colours that the screen text prints after a blank or a Yes choice: green for a
        /// right answer, red for a wrong or empty one.
        /// </summary>
        const string Yellow = "#99FFFF00", Green = "#99008000", Red = "#99FF0000";

        /// <summary>
        /// Replaces the value of the Ps119_130 item in the first ScriptureContent group of the
        /// served document; First throws if no item has that key.
        /// </summary>
        static void SetPsalm(JObject document, string text) =>
            document["ScriptureContent"][0]["Items"].First(item => (string)item["Key"] == "Ps119_130")["Value"] = text;

        static PhoneSession Started()
        {
            var session = new PhoneSession();
            session.WaitFor(KjvPsalm);
            return session;
        }

        /// <summary>
        /// Opens the side menu, waits for its logo, taps the entry and waits for the title, then
        /// returns that screen so callers can compare it.
        /// </summary>
        static string Open(PhoneSession session, string entry, string title)
        {
            session.Do("menu", "(dazzlelogo)");
            return session.Tap(entry, title);
        }

        /// <summary>
        /// Collects the numbers of fill-in blanks in screen order; each prints as a number, the
        /// typed word and a colour, so a line holding "[7] [] #99FFFF00" gives 7.
        /// </summary>
        static int[] Blanks(string screen) =>
            Regex.Matches(screen, @"\[(\d+)\] \[[^\]]*\] #").Select(match => int.Parse(match.Groups[1].Value)).ToArray();

        [Fact]
        public void StartDownloadsKeepsAndRebuildsTheContent()
        {
            using var session = new PhoneSession();
            Assert.Contains("== Welcome ==", session.WaitFor(KjvPsalm));

            // The same version with changed text must still show the KJV wording after a restart,
            // so the stored content is kept while Version has not risen.
            session.Publish(document => SetPsalm(document, "Republished at the same version."));
            session.Restart();
            session.WaitFor(KjvPsalm);

            session.Publish(document =>
            {
                SetPsalm(document, "Republished at version two.");
                document["Version"]["Version"] = 2;
            });
            session.Restart();
            session.WaitFor("Republished at version two.");

            void VersionThree(JObject document)
            {
                SetPsalm(document, "Republished at version three.");
                document["Version"]["Version"] = 3;
            }
            // A psalm of over 300000 characters at version three must raise a database error, and
            // after ok the version-two text must still show, so the failed download leaves the
            // stored content in place.
            session.Publish(document =>
            {
                VersionThree(document);
                SetPsalm(document, "A version three too long to download." + new string('.', 300000));
            });
            session.Restart();
            session.WaitFor("!! alert: Database Error:");
            session.Do("ok", "Republished at version two.");

            session.Publish(document =>
            {
                VersionThree(document);
                document.Remove("BibleVersionOptions");
            });
            session.Restart();
            session.WaitFor("!! alert: Database Error:");
            session.Do("ok", "(nextarrow)");
            // The valid version-three document must be picked up although version three was tried
            // twice before, so a failed download must not record its version.
            session.Publish(VersionThree);
            session.Restart();
            session.WaitFor("Republished at version three.");
        }

        [Fact]
        public void UnreachableDatabaseAlertsThenOpensTheLocalContent()
        {
            using var session = new PhoneSession();
            session.WaitFor(KjvPsalm);
            session.StopServer();
            session.Restart();

            // With the server stopped, the alert carries a status code, and after ok the content
            // stored earlier still shows.
            Assert.Contains("!! alert: Database Error: Status Code:", session.WaitFor("!! alert"));
            session.Do("ok", KjvPsalm);
        }

        [Fact]
        public void NextArrowsLeadThroughTheStudy()
        {
            using var session = Started();
            foreach (var title in new[] { "Preparation", "Introduction", "The Gospels", "Acts, part one", "Acts, part two", "The Epistles", "Conclusion", "Supplemental" })
            {
                session.Tap("(nextarrow)", $"== {title} ==");
            }
        }

        [Fact]
        public void SideMenuOpensEverySection()
        {
            using var session = Started();
            var sections = new[]
            {
                ("Welcome", "== Welcome =="), ("Preparation", "== Preparation =="), ("Introduction", "== Introduction =="),
                ("The Gospels", "== The Gospels =="), ("Acts I", "== Acts, part one =="), ("Acts II", "== Acts, part two =="),
                ("The Epistles", "== The Epistles =="), ("Conclusion", "== Conclusion =="), ("Supplemental", "== Supplemental =="),
                ("About", "A guided study of the New Testament"), ("Settings", "== Settings =="),
            };
            foreach (var (entry, shown) in sections)
            {
                var menu = session.Do("menu", "(dazzlelogo)");
                // The menu must list exactly 11 numbered entries, matched at line starts, every
                // time it opens.
                Assert.Equal(11, Regex.Matches(menu, @"^\[\d+\] ", RegexOptions.Multiline).Count);
                // The "] " prefix ties the tap to the menu line "[n] Entry" rather than to the
                // same word elsewhere on screen.
                session.Tap($"] {entry}", shown);
            }
        }

        [Fact]
        public void ScripturePopUpOpensFromReferencesAndLinksAndCloses()
        {
            using var session = Started();
            Open(session, "The Gospels", "== The Gospels ==");

            // While the pop-up is open, the bars show one colour pair; tapping the overlay must
            // switch to the other pair, which is how the test sees it closed.
            var shown = session.Tap("John 1:11-13", "to them gave he power to become the sons of God");
            Assert.Contains("(bar #FF292B3E text #FF5E4F6D)", shown);
            Assert.Contains("(bar #FF5E4F6D text #FFFFFFFF)", session.Tap("<ASScreenOverlay>", "(bar #FF5E4F6D"));

            shown = session.Tap("John 3 again", "Except a man be born again");
            Assert.Contains("(bar #FF292B3E", shown);
        }

        [Fact]
        public void LinkToAScriptureThePageLacksDoesNothing()
        {
            using var session = Started();
            var before = Open(session, "Preparation", "== Preparation ==");

            // A link to a verse that this page does not hold must leave the screen text unchanged.
            Assert.Equal(before, session.Tap("the verse from the welcome page", "== Preparation =="));
        }

        [Fact]
        public void FillInTheBlankTurnsGreenOrRed()
        {
            using var session = Started();
            var blanks = Blanks(Open(session, "The Gospels", "== The Gospels =="));

            // The fifth blank accepts both EVERLASTING and Eternal and rejects forever, and "type"
            // with no word empties it, which turns it red rather than back to yellow.
            Assert.Contains($"[EVERLASTING] {Green}", session.Do($"type {blanks[4]} EVERLASTING", "[EVERLASTING]"));
            Assert.Contains($"[Eternal] {Green}", session.Do($"type {blanks[4]} Eternal", "[Eternal]"));
            Assert.Contains($"[forever] {Red}", session.Do($"type {blanks[4]} forever", "[forever]"));
            Assert.Contains($"[{blanks[4]}] [] {Red}", session.Do($"type {blanks[4]}", $"[{blanks[4]}] []"));
        }

        [Fact]
        public void YesNoChoiceTurnsGreenOrRed()
        {
            using var session = Started();
            Open(session, "The Gospels", "== The Gospels ==");
            Assert.Contains($"(x) Yes {Green}", session.Tap("( ) Yes", "(x) Yes"));

            Open(session, "Acts II", "== Acts, part two ==");
            // Reads the current screen directly to find the numbers of the Yes choices; the third
            // one on Acts II is a wrong answer and must turn red.
            var yes = Regex.Matches(session.Phone.Screen, @"\[(\d+)\] \( \) Yes").Select(match => match.Groups[1].Value).ToArray();
            Assert.Contains($"(x) Yes {Red}", session.Do($"tap {yes[2]}", "(x) Yes"));
        }

        [Fact]
        public void ActsPagesShowTheirBulletPointAndNoticeCells()
        {
            using var session = Started();
            var acts = Open(session, "Acts I", "== Acts, part one ==");
            Assert.Contains("Be baptized in the name of Jesus Christ.", acts);
            Assert.Contains("About three thousand people answered that day.", acts);

            var actsTwo = Open(session, "Acts II", "== Acts, part two ==");
            Assert.Contains("The disciples in Ephesus were baptized in the name of Jesus.", actsTwo);
            Assert.Contains("Nobody was left out.", actsTwo);
        }

        [Fact]
        public void SettingsChoicesChangeTheNextPagesAndSurviveARestart()
        {
            using var session = Started();
            var settings = Open(session, "Settings", "== Settings ==");
            // Android 13 comes from DeviceInfo and 1.0.0 from the manifest version that AppInfo
            // reads.
            Assert.Contains("Android 13", settings);
            Assert.Contains("1.0.0", settings);
            Assert.Contains("2026-12-01", settings);

            // Tapping the Frame opens the language picker, where the second choice is Spanish; in
            // the Bible picker, the second choice is the World English Bible.
            session.Tap("<Frame>", "-- picker: Choose a language --");
            session.Do("pick 2", "Language Spanish");
            session.Tap("King James Version - KJV", "-- picker: Choose a Bible --");
            session.Do("pick 2", "World English Bible - WEB");

            session.Do("menu", "(dazzlelogo)");
            // The next page opened shows both choices, a Spanish title and the WEB wording of the
            // psalm, and both must survive a restart.
            session.Tap("] Welcome", "== Bienvenida ==");
            session.WaitFor("The entrance of your words gives light.");

            session.Restart();
            Assert.Contains("== Bienvenida ==", session.WaitFor("The entrance of your words gives light."));
        }

        [Fact]
        public void LinksOpenTheBrowserAndAddressesComposeMail()
        {
            using var session = Started();
            Open(session, "About", "Study Press");
            session.Tap("www.example.org/publisher", "[browser] http://www.example.org/publisher");
            session.Tap("https://example.com/apps", "[browser] https://example.com/apps");
            session.Tap("orders@example.org", "[mail] to: orders@example.org subject: Bible Study Android-1.0.0");

            Open(session, "Settings", "== Settings ==");
            session.Tap("https://www.gutenberg.org/ebooks/10", "[browser] https://www.gutenberg.org/ebooks/10");
        }

        [Fact]
        public void BackKeyLeavesAPageWithNothingBehindItInPlace()
        {
            using var session = Started();
            var before = Open(session, "Preparation", "== Preparation ==");

            // Back on a page reached from the menu must leave the same screen, since nothing lies
            // behind it.
            Assert.Equal(before, session.Do("back", "== Preparation =="));
        }
    }
}
