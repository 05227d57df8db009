using System;
using System.Linq;
using System.Reflection;
using QUAVIVIA.Core;
using QUAVIVIA.Core.Helpers;
using QUAVIVIA.Core.ViewModels;
using QUAVIVIA.Core.Views;
using Xamarin.Forms;
using Xunit;

namespace QUAVIVIA.Tests
{
    /// <summary>The rules the jobs rest on, inside the app as the phone runs it.</summary>
    public class RuleTests
    {
        static FormattedString Format(string text, Action<string> action = null) =>
            text.FormatStringWithFontSizeAndCustomFonts(18, 24, "Bold", "Italic", "Regular", action);

        [Fact]
        public void MarkupStylesBoldItalicVerseNumbersAndRedWords()
        {
            using var session = new PhoneSession();
            session.WaitFor("The entrance");
            var spans = Format("plain <b>strong</b><i>soft</i><sup>3</sup>text<J>spoken</J>").Spans;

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
            var spans = Format("<s><Jn3_1-8>John 3</s> says #so#", key => opened = key).Spans;

            Assert.Equal(new[] { "John 3", " says \"so\"" }, spans.Select(span => span.Text));
            spans[0].GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);
            Assert.Equal("Jn3_1-8", opened);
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
            var lines = screen.Split('\n').Select(line => line.TrimEnd()).ToList();
            var first = lines.IndexOf("In the beginning was");
            Assert.Matches(@"^the \[\d+\] \[\] #99FFFF00 and the$", lines[first + 1]);
            Assert.Equal("Word became flesh.", lines[first + 2]);

            var blanks = System.Text.RegularExpressions.Regex.Matches(screen, @"\[(\d+)\] \[\] #").Select(match => match.Groups[1].Value).ToArray();
            var (one, two) = (blanks[2], blanks[3]);
            Assert.Contains("[water] #99008000", session.Do($"type {one} water", "[water]"));
            Assert.Contains("[Spirit] #99008000", session.Do($"type {two} Spirit", "[Spirit]"));
            Assert.Contains("[water] #99FF0000", session.Do($"type {two} water", "[water] #99FF0000"));
        }

        [Fact]
        public void ViewModelNameMappingDropsPageAndKeepsTheAssembly()
        {
            using var session = new PhoneSession();
            session.WaitFor("The entrance");
            var find = typeof(App).GetMethod("FindViewModel", BindingFlags.NonPublic | BindingFlags.Instance);
            Type Find(Type view) => (Type)find.Invoke(Application.Current, new object[] { view });

            Assert.Equal(typeof(ActsTwoViewModel), Find(typeof(ActsTwoPage)));
            Assert.Equal(typeof(ASMasterDetailViewModel), Find(typeof(ASMasterDetailPage)));
            Assert.Equal(typeof(ASNavigationViewModel), Find(typeof(ASNavigationPage)));
            Assert.Null(Find(typeof(QUAVIVIA.Core.Controls.ASContentPage)));
        }
    }
}
