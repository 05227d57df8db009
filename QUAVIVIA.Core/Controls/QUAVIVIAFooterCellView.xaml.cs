/*
 * Shows a model's text as formatted spans in the Paragraph element and can add a next-page button
 * beside it. When Detail changes, its Value is rebuilt as formatted text using a per-platform font
 * size and fonts chosen by IsItalic. Tapped keys inside that text are sent to ScriptureCommand.
 * Setting a non-null NextPageCommand shows the button and left-aligns the paragraph in a single
 * column. Changing IsItalic alone does not re-render the text.
 */
using System.Windows.Input;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Helpers;
using Xamarin.Forms;
using QUAVIVIA.Core.Controls;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIAFooterCellView : ContentView
    {
        int _fontSize;
        System.Action<string> _titleClickAction;

        public QUAVIVIAFooterCellView()
        {
            InitializeComponent();
            // The delegate reads ScriptureCommand only at tap time, so a command bound after
            // Detail is still used.
            _titleClickAction = OnTitleClicked;
            // iOS phones get 20, other iOS idioms 30, other platforms' phones 24, and all
            // remaining cases 34.
            _fontSize = Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS ? Xamarin.Essentials.DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Phone ? 20 : 30 : Xamarin.Essentials.DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Phone ? 24 : 34;
        }

        void OnTitleClicked(string key)
        {
            // Taps before ScriptureCommand is bound are ignored, and CanExecute is not consulted.
            ScriptureCommand?.Execute(key);
        }

        public static BindableProperty DetailProperty = Xamarin.Forms.BindableProperty.Create("Detail", typeof(IBaseModel), typeof(QUAVIVIAFooterCellView), propertyChanged: OnDetailPropertyChanged, defaultBindingMode: BindingMode.OneWay);
        public IBaseModel Detail { get => (IBaseModel)GetValue(DetailProperty); set { if (Equals(Detail, value)) { return; } SetValue(DetailProperty, value); OnPropertyChanged(); } }

        public static BindableProperty IsItalicProperty = Xamarin.Forms.BindableProperty.Create("IsItalic", typeof(bool), typeof(QUAVIVIAFooterCellView), defaultBindingMode: BindingMode.OneWay, defaultValue: true);
        public bool IsItalic { get => (bool)GetValue(IsItalicProperty); set { if (IsItalic == value) { return; } SetValue(IsItalicProperty, value); OnPropertyChanged(); } }

        public static readonly BindableProperty ScriptureCommandProperty = BindableProperty.Create("ScriptureCommand", typeof(ICommand), typeof(QUAVIVIAFooterCellView), defaultBindingMode: BindingMode.OneWay);
        public ICommand ScriptureCommand { get => (ICommand)GetValue(ScriptureCommandProperty); set { if (Equals(ScriptureCommand, value)) { return; } SetValue(ScriptureCommandProperty, value); OnPropertyChanged(); } }

        public static readonly BindableProperty NextPageCommandProperty = BindableProperty.Create("NextPageCommand", typeof(ICommand), typeof(QUAVIVIAFooterCellView), defaultBindingMode: BindingMode.OneWay, propertyChanged: OnNextPageCommandPropertyChanged);
        public ICommand NextPageCommand { get => (ICommand)GetValue(NextPageCommandProperty); set { if (Equals(NextPageCommand, value)) { return; } SetValue(NextPageCommandProperty, value); OnPropertyChanged(); } }

        static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null Detail keeps the previously rendered text.
            if (bindable is QUAVIVIAFooterCellView detailView && newValue != null  )
            {
                // With IsItalic true the fonts are Lato-BoldItalic, Lato-Italic, Lato-Italic. With
                // IsItalic false they are Lato-Bold, Lato-Italic, Lato-Regular. The same size is
                // passed for both size arguments.
                var formattedString = Helpers.StringToFormattedStringConverter.FormatStringWithFontSizeAndCustomFonts(((IBaseModel)newValue).Value, detailView._fontSize, detailView._fontSize, detailView.IsItalic ? "Lato-BoldItalic" : "Lato-Bold", "Lato-Italic", detailView.IsItalic ? "Lato-Italic" : "Lato-Regular", detailView._titleClickAction);
                detailView.Paragraph.FormattedText = formattedString;
            }
        }

        static void OnNextPageCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Setting the command back to null leaves the button visible and the layout unchanged.
            if (bindable is QUAVIVIAFooterCellView detailView && newValue != null)
            {
                detailView.nextButton.IsVisible = true;
                detailView.nextButton.Command = detailView.NextPageCommand;
                detailView.Paragraph.HorizontalOptions = LayoutOptions.StartAndExpand;
                detailView.Paragraph.HorizontalTextAlignment = TextAlignment.Start;

                // Limits the paragraph to one grid column so it no longer spans the button's
                // column.
                Grid.SetColumnSpan(detailView.Paragraph, 1);

            }
        }

    }
}
