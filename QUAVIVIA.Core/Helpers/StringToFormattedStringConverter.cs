/*
 * Turns a string marked with a small set of inline tags into a FormattedString with one Span per
 * tagged or untagged run. The extension method splits the source so that each tagged run becomes
 * its own piece. GenerateSpan then picks font family, size, attributes, colour and an optional tap
 * handler for each piece. The red and purple colours are read from the application resources when
 * the class is first used, so Application.Current and both resource keys must exist by then.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace QUAVIVIA.Core.Helpers
{
    public static class StringToFormattedStringConverter
    {
        private static Color RedColor = (Color)Xamarin.Forms.Application.Current.Resources["QUAVIVIARed"];
        private static Color PurpleColor = (Color)Xamarin.Forms.Application.Current.Resources["QUAVIVIAPurple"];
        public static FormattedString FormatStringWithFontSizeAndCustomFonts(this string source, int attFontSize, int fontSize, string boldFont, string italicFont, string regularFont, Action<String> action = null)
        {
            var returnVal = new FormattedString();
            // The pattern is one capture group, so Regex.Split keeps the matched tags as pieces:
            // 'a <b>x</b> c' gives 'a ', '<b>x</b>' and ' c'. Tags match lazily and do not nest.
            // Empty pieces, as when a tag opens the string, are dropped.
            var split = Regex.Split(source, @"(<b>[\s\S]+?<\/b>|<i>[\s\S]+?<\/i>|<sup>[\s\S]+?<\/sup>|<J>[\s\S]+?<\/J>|<s>[\s\S]+?<\/s>)").Where(l => l != string.Empty).ToArray();
            var isFirst = 0;
            foreach (var s in split)
            {
                // Every '#' becomes a double quote before styling. Only the first piece is flagged
                // as first, and that flag matters only for the break placed before a superscript.
                var span = GenerateSpan(s.Replace('#', '\"'), attFontSize, fontSize, boldFont, italicFont, regularFont, isFirst++ == 0, action);
                returnVal.Spans.Add(span);
            }
            return returnVal;
        }

        /// <summary>
        /// Each tag check strips from the original piece s, so only the last matching tag's
        /// stripping survives in result. Style blocks run in the order bold, italic, superscript,
        /// red, and a later block overwrites an earlier one's font settings.
        /// </summary>
        private static Span GenerateSpan(string s, int attFontSize, int fontSize, string boldFont, string italicFont, string regularFont, bool isFirstSpan = false, Action<String> action = null)
        {
            var bold = false;
            var result = s;
            if (s.Contains("<b>"))
            {
                bold = true;
                result = s.Replace("<b>", "").Replace("</b>", "");
            }

            var italic = false;
            if (s.Contains("<i>"))
            {
                italic = true;
                result = s.Replace("<i>", "").Replace("</i>", "");
            }

            var superscript = false;
            if (s.Contains("<sup>"))
            {
                superscript = true;
                // A superscript that is not the first piece gets four spaces and two line breaks
                // in front of it. Every superscript gets two trailing spaces.
                result = s.Replace("<sup>", ((isFirstSpan) ? string.Empty : "    " + Environment.NewLine + Environment.NewLine)).Replace("</sup>", "  ");
            }

            var red = false;
            if (s.Contains("<J>"))
            {
                red = true;
                result = s.Replace("<J>", "").Replace("</J>", "");
            }

            var tappable = false;
            var key = string.Empty;
            if (s.Contains("<s>"))
            {
                tappable = true;
                result = s.Replace("<s>", "").Replace("</s>", "");
                // Inside <s>…</s>, the first remaining <…> pair holds the key passed to the
                // action. For example, '<s><k1>Read</s>' gives key 'k1' and text 'Read'. First()
                // throws when no such pair exists.
                key = Regex.Matches(result, @"\<(.+?)\>").Cast<Match>().Select(m => m.Groups[1].Value).First();
                result = result.Replace("<" + key + ">", "");
            }

            var span = new Span() { Text = result };
            bool defaults = true;
            if (bold)
            {
                span.FontAttributes = FontAttributes.Bold;
                span.FontFamily = boldFont;
                span.FontSize = attFontSize;
                defaults = false;
            }
            if (italic)
            {
                span.FontAttributes = FontAttributes.Italic;
                span.FontFamily = italicFont;
                span.FontSize = attFontSize;
                defaults = false;
            }
            if (superscript)
            {
                span.FontAttributes = FontAttributes.Bold;
                span.FontFamily = boldFont;
                // The size is two thirds of attFontSize as a double, so 18 gives 12.
                span.FontSize = attFontSize / 1.5;
                defaults = false;
            }
            if (red)
            {
                span.FontAttributes = FontAttributes.Bold;
                span.FontFamily = boldFont;
                span.FontSize = attFontSize;
                span.TextColor = RedColor;
                defaults = false;
            }

            // Untagged pieces and <s> pieces reach this block and get the regular font at
            // fontSize.
            if (defaults)
            {
                span.FontSize = fontSize;
                span.FontFamily = regularFont;
            }
            // Without an action, an <s> piece stays plain text with its key already removed. With
            // an action, it turns bold purple, and each tap calls the action with the key.
            if (tappable && action != null)
            {
                span.FontAttributes = FontAttributes.Bold;
                span.FontFamily = boldFont;
                span.TextColor = PurpleColor;
                span.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        action(key);
                    })
                });
            }

            return span;
        }
    }
}
