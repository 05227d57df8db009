/*
 * Renders a notice in a Xamarin.Forms view from the string entries of the view model's
 * StudyContents. Setting ViewModel runs a static callback that reads fixed keys into the title and
 * paragraph labels and sizes the text by platform and device idiom. The first paragraph is built
 * by a formatter that gets an action which runs the bound Command with a string key. When
 * IsActsPageTwo is true, two extra paragraphs are filled and left-aligned; otherwise they are
 * hidden and dropped from the layout.
 */
using QUAVIVIA.Core.Models;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVIVIANoticeCellView : ContentView
    {
        /// <summary>
        /// The callback runs on each change of the bound value; a null value is ignored, so the
        /// labels keep their last contents.
        /// </summary>
        public static BindableProperty ViewModelProperty = BindableProperty.Create(nameof(ViewModel), typeof(NoticeCellViewModel), typeof(QUAVIVIANoticeCellView), null, BindingMode.TwoWay, null, OnViewModelPropertyChanged);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(QUAVIVIANoticeCellView), null, BindingMode.TwoWay, null);

        private double _fontSize = 0;
        private Action<string> _viewScriptureAction;

        public QUAVIVIANoticeCellView()
        {
            InitializeComponent();
            // Sizes: on iOS, 20 on a phone and 30 on other idioms; on other platforms, 24 and 34.
            // The value is cast to int for the formatter.
            _fontSize = DeviceInfo.Platform == DevicePlatform.iOS
                                ? DeviceInfo.Idiom == DeviceIdiom.Phone ? 20 : 30
                                : DeviceInfo.Idiom == DeviceIdiom.Phone ? 24 : 34;
            // The delegate is created once per view so the formatter can report a key back through
            // OnTitleClicked.
            _viewScriptureAction = new Action<string>(OnTitleClicked);
        }

        /// <summary>
        /// Does nothing when no Command is bound.
        /// </summary>
        void OnTitleClicked(string key)
        {
            Command?.Execute(key);
        }

        public NoticeCellViewModel ViewModel
        {
            get => (NoticeCellViewModel)GetValue(ViewModelProperty);
            set
            {
                // Skips SetValue and the extra PropertyChanged notification when the value is
                // unchanged.
                if (Equals(ViewModel, value)) return;
                SetValue(ViewModelProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value)) return;
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        private static void OnViewModelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is QUAVIVIANoticeCellView view && newValue != null)
            {
                var viewModel = (NoticeCellViewModel)newValue;
                view.NoticeTitle.Text = viewModel.StudyContents["NoticeTitle"].Value;
                // Only NoticeP1 goes through the formatter; the other paragraphs are set as plain
                // text with the same font size.
                var formattedString = Helpers.StringToFormattedStringConverter.FormatStringWithFontSizeAndCustomFonts(viewModel.StudyContents["NoticeP1"].Value, (int)view._fontSize, (int)view._fontSize, "Lato-Bold", "Lato-Italic", "Lato-Regular", view._viewScriptureAction);
                view.P1.FormattedText = formattedString;
                view.P2.Text = viewModel.StudyContents["NoticeP2"].Value;
                view.P2.FontSize = view._fontSize;
                view.P3.Text = viewModel.StudyContents["NoticeP3"].Value;
                view.P3.FontSize = view._fontSize;

                if (viewModel.IsActsPageTwo)
                {
                    view.P2.FontFamily = "Lato-Regular";
                    view.P2.HorizontalOptions = LayoutOptions.Start;
                    view.P2.HorizontalTextAlignment = TextAlignment.Start;
                    view.P3.FontFamily = "Lato-Regular";
                    view.P3.HorizontalOptions = LayoutOptions.Start;
                    view.P3.HorizontalTextAlignment = TextAlignment.Start;
                    view.P4.Text = viewModel.StudyContents["NoticeP4"].Value;
                    view.P4.FontSize = view._fontSize;
                    view.P5.Text = viewModel.StudyContents["NoticeP5"].Value;
                    view.P5.FontSize = view._fontSize;
                }
                else
                {
                    // Removing P4 and P5 from NoticeLayout, besides hiding them, keeps them out of
                    // the layout entirely.
                    view.P4.IsVisible = false;
                    view.P5.IsVisible = false;
                    view.NoticeLayout.Children.Remove(view.P4);
                    view.NoticeLayout.Children.Remove(view.P5);
                }
            }
        }
    }
}
