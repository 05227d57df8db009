/*
 * Checks the rules behind the jobs inside the running app: the spans made by the markup formatter,
 * fill-in blank checking, how controls rebind commands and values, and the private mapping from
 * page types to view models. Each test first starts a PhoneSession and waits for the welcome text,
 * so that Application.Current and its resources are in place. Tests that build views do so on the
 * main thread through Device.InvokeOnMainThreadAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using QUAVIVIA.Core;
using QUAVIVIA.Core.Controls;
using QUAVIVIA.Core.Helpers;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.ViewModels;
using QUAVIVIA.Core.Views;
using Xamarin.Forms;
using Xunit;

namespace QUAVIVIA.Tests
{
    /// <summary>The rules the jobs rest on, inside the app as the phone runs it.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Formats with the sizes and font names that the asserts check: bold spans get size 18 and
        /// the Bold font, plain spans 24 and Regular, and the action, when given, receives the key
        /// of a tapped link.
        /// </summary>
        static FormattedString Format(string text, Action<string> action = null) =>
            text.FormatStringWithFontSizeAndCustomFonts(18, 24, "Bold", "Italic", "Regular", action);

        [Fact]
        public void MarkupStylesBoldItalicVerseNumbersAndRedWords()
        {
            using var session = new PhoneSession();
            session.WaitFor("The entrance");
            var spans = Format("plain <b>strong</b><i>soft</i><sup>3</sup>text<J>spoken</J>").Spans;

            // A verse number in mid-text becomes four spaces, two line breaks, the number and two
            // spaces, so it starts its own paragraph; at the very start only the number and two
            // spaces remain, as the last assert shows.
            Assert.Equal(new[] { "plain ", "strong", "soft", "    " + Environment.NewLine + Environment.NewLine + "3  ", "text", "spoken" }, spans.Select(span => span.Text));
            Assert.Equal(("Regular", 24.0), (spans[0].FontFamily, spans[0].FontSize));
            Assert.Equal((FontAttributes.Bold, "Bold", 18.0), (spans[1].FontAttributes, spans[1].FontFamily, spans[1].FontSize));
            Assert.Equal((FontAttributes.Italic, "Italic"), (spans[2].FontAttributes, spans[2].FontFamily));
            Assert.Equal(12.0, spans[3].FontSize);
            Assert.Equal(Application.Current.Resources["QUAVIVIARed"], spans[5].TextColor);
            Assert.Equal("1  ", Format("<sup>1</sup>In").Spans[0].Text);
        }

        [Fact]
        public void MarkupLinksPassTheirKeyAndHashesBecomeQuotes()
        {
            using var session = new PhoneSession();
            session.WaitFor("The entrance");
            string opened = null;
            // In <s><key>text</s> the key is dropped from the shown text and passed to the action
            // on tap, and each pair of # becomes double quotes.
            var spans = Format("<s><Jn3_1-8>John 3</s> says #so#", key => opened = key).Spans;

            Assert.Equal(new[] { "John 3", " says \"so\"" }, spans.Select(span => span.Text));
            spans[0].GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);
            Assert.Equal("Jn3_1-8", opened);
            // Without an action the link span gets no tap recognizer, and a link with no key
            // throws InvalidOperationException.
            Assert.Empty(Format("<s><Jn3_1-8>John 3</s>").Spans[0].GestureRecognizers);
            Assert.Throws<InvalidOperationException>(() => Format("<s>John 3</s>"));
        }

        [Fact]
        public void FillInTheBlankWrapsWordsAndChecksLaterBlanksAgainstAnswerTwo()
        {
            using var session = new PhoneSession();
            session.WaitFor("The entrance");
            session.Do("menu", "(dazzlelogo)");
            var screen = session.Tap("The Gospels", "== The Gospels ==");
            // Line ends are trimmed so that whole lines can be compared; the first blank must sit
            // on its own line between the words around it, shown empty and yellow.
            var lines = screen.Split('\n').Select(line => line.TrimEnd()).ToList();
            var first = lines.IndexOf("In the beginning was");
            Assert.Matches(@"^the \[\d+\] \[\] #99FFFF00 and the$", lines[first + 1]);
            Assert.Equal("Word became flesh.", lines[first + 2]);

            var blanks = System.Text.RegularExpressions.Regex.Matches(screen, @"\[(\d+)\] \[\] #").Select(match => match.Groups[1].Value).ToArray();
            // Blanks three and four form a pair: water is right for the first and Spirit for the
            // second, and water typed in the second turns red, so the later blank is checked
            // against the second answer.
            var (one, two) = (blanks[2], blanks[3]);
            Assert.Contains("[water] #99008000", session.Do($"type {one} water", "[water]"));
            Assert.Contains("[Spirit] #99008000", session.Do($"type {two} Spirit", "[Spirit]"));
            Assert.Contains("[water] #99FF0000", session.Do($"type {two} water", "[water] #99FF0000"));
        }

        /// <summary>Taps a view as the phone does: every tap recognizer on it.</summary>
        static void Tap(Element control, string name)
        {
            var view = control.FindByName<View>(name);
            // The recognizers are copied to a list first, so a handler that changes them does not
            // break the loop.
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                tap.SendTapped(view);
            }
        }

        [Fact]
        public async Task ReboundControlsTapOnceWithTheNewestCommandOrValue()
        {
            using var session = new PhoneSession();
            session.WaitFor("The entrance");
            // Every control gets an initial command or value and then a new one, and the single
            // expected list proves that each tap runs only the newest binding, and runs it once.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                var runs = new List<string>();
                Command Recorder(string name) => new Command(parameter => runs.Add($"{name} {parameter}"));
                ScriptureContent Scripture(string key) => new ScriptureContent { Key = key, Reference = $"John {key}" };

                var classic = new ASClassicButton { Command = Recorder("classic old"), CommandParameter = "p" };
                classic.Command = Recorder("classic");
                Tap(classic, "Root");
                // With Command cleared, the second tap must run nothing, so "classic p" appears
                // once.
                classic.Command = null;
                Tap(classic, "Root");

                var icon = new ASIconButton { Command = Recorder("icon old") };
                icon.Command = Recorder("icon");
                Tap(icon, "Root");

                var overlay = new ASScreenOverlay { CloseCommand = Recorder("overlay old") };
                overlay.CloseCommand = Recorder("overlay");
                Tap(overlay, "BackgroundLayer");

                // The question and the blank pass the Key of their newest ScriptureContent, the
                // bullets cell passes its Ac2_36-39 key, and the icon and the overlay pass no
                // parameter.
                var question = new QUAVIVIABooleanQuestionCellView { Command = Recorder("question"), ScriptureOne = Scripture("3:1") };
                question.ScriptureOne = Scripture("3:16");
                Tap(question, "Reference");

                var blank = new QUAVIVIAFillInTheBlankCellView { Command = Recorder("blank"), ScriptureOne = Scripture("1:1"), ScriptureTwo = Scripture("1:2") };
                blank.ScriptureOne = Scripture("1:11");
                blank.ScriptureTwo = Scripture("1:12");
                Tap(blank, "TitleOne");
                Tap(blank, "TitleTwo");

                NoticeCellViewModel Notice(string reference)
                {
                    // Fills the Ac2_36-39 scripture and the study keys Q3 and P3.1 to P3.3; the
                    // two view models differ only in the reference text.
                    var notice = new NoticeCellViewModel(false);
                    notice.Scriptures["Ac2_36-39"] = new ScriptureContent { Key = "Ac2_36-39", Reference = reference };
                    foreach (var key in new[] { "Q3", "P3.1", "P3.2", "P3.3" })
                    {
                        notice.StudyContents[key] = new StudyContent { Key = key, Value = key };
                    }
                    return notice;
                }
                var bullets = new QUAVIVIAParagraphWithBulletPointsCellView { Command = Recorder("bullets"), ViewModel = Notice("Acts 2") };
                bullets.ViewModel = Notice("Acts 2:36");
                Tap(bullets, "Reference");

                var contact = new QUAVIVIAContactInfoCellView { EmailCommand = Recorder("mail"), UrlCommand = Recorder("url") };
                contact.Email = new StudyContent { Value = "old@example.org" };
                contact.Email = new StudyContent { Value = "new@example.org" };
                contact.Url = new StudyContent { Value = "example.org/old" };
                contact.Url = new StudyContent { Value = "example.org/new" };
                Tap(contact, "EmailLabel");
                Tap(contact, "UrlLabel");

                // LanguageOptionsListView takes its command through SelectedItem, and selecting en
                // in the inner ListView runs it with en.
                var languages = new LanguageOptionsListView { ItemsSource = new[] { "en" }, SelectedItem = Recorder("language old") };
                languages.SelectedItem = Recorder("language");
                languages.FindByName<ListView>("ListView").SelectedItem = "en";

                Assert.Equal(new[] { "classic p", "icon ", "overlay ", "question 3:16", "blank 1:11", "blank 1:12", "bullets Ac2_36-39", "mail new@example.org", "url example.org/new", "language en" }, runs);
            });
        }

        [Fact]
        public async Task ControlsTakeClearedAndRestoredValues()
        {
            using var session = new PhoneSession();
            session.WaitFor("The entrance");
            await Device.InvokeOnMainThreadAsync(() =>
            {
                var contact = new QUAVIVIAContactInfoCellView
                {
                    Title = new StudyContent { Value = "Publisher" }, Name = new StudyContent { Value = "Study Press" },
                    Email = new StudyContent { Value = string.Empty }, Url = new StudyContent { Value = string.Empty },
                };
                // An empty Email hides its label and a non-empty one shows it, while null values
                // clear the title text and hide the URL.
                Assert.False(contact.FindByName<Label>("EmailLabel").IsVisible);
                contact.Email = new StudyContent { Value = "orders@example.org" };
                contact.Url = new StudyContent { Value = "example.org" };
                Assert.True(contact.FindByName<Label>("EmailLabel").IsVisible);
                Assert.True(contact.FindByName<Label>("UrlLabel").IsVisible);
                contact.Title = contact.Name = contact.Email = contact.Url = null;
                Assert.Null(contact.FindByName<Label>("TitleLabel").Text);
                Assert.False(contact.FindByName<Label>("UrlLabel").IsVisible);

                var question = new QUAVIVIABooleanQuestionCellView { IsRhetorical = true };
                // Turning IsRhetorical off must bring the question back to a column span of 1.
                question.IsRhetorical = false;
                Assert.Equal(1, Grid.GetColumnSpan(question.FindByName<Label>("Question")));

                var languages = new LanguageOptionsListView { ItemsSource = new[] { "en" } };
                languages.ItemsSource = null;
                Assert.Null(languages.FindByName<ListView>("ListView").ItemsSource);

                var menu = new ASMasterDetailPage();
                Assert.IsType<ASMasterDetailViewModel>(menu.BindingContext);
                // Clearing the BindingContext of the menu page must not throw.
                menu.BindingContext = null;
            });
        }

        [Fact]
        public void ViewModelNameMappingDropsPageAndKeepsTheAssembly()
        {
            using var session = new PhoneSession();
            session.WaitFor("The entrance");
            // FindViewModel is private on App, so it is reached by reflection and invoked on
            // Application.Current.
            var find = typeof(App).GetMethod("FindViewModel", BindingFlags.NonPublic | BindingFlags.Instance);
            Type Find(Type view) => (Type)find.Invoke(Application.Current, new object[] { view });

            Assert.Equal(typeof(ActsTwoViewModel), Find(typeof(ActsTwoPage)));
            Assert.Equal(typeof(ASMasterDetailViewModel), Find(typeof(ASMasterDetailPage)));
            Assert.Equal(typeof(ASNavigationViewModel), Find(typeof(ASNavigationPage)));
            // ASContentPage must map to null.
            Assert.Null(Find(typeof(QUAVIVIA.Core.Controls.ASContentPage)));
        }
    }
}
