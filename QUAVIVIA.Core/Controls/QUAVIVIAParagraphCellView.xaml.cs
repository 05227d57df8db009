/*
 * Shows a model's Value string as formatted text in the Paragraph label, and passes keys from
 * clickable parts of that text to a bindable Command. The text is rebuilt only when Detail
 * changes. IsItalic is read at that moment, so it must be set before Detail. Changing IsItalic
 * later leaves the current text as it is.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Helpers;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIAParagraphCellView : ContentView
    {
        /// <summary>
        /// The font size is set once in the constructor and used for both size arguments when
        /// formatting.
        /// </summary>
        int _fontSize;
        Action<string> _viewScriptureAction;

        public static BindableProperty DetailProperty =
            BindableProperty.Create("Detail", typeof(IBaseModel), typeof(QUAVIVIAParagraphCellView), null, BindingMode.OneWay, propertyChanged: OnDetailPropertyChanged);

        public IBaseModel Detail
        {
            get { return (IBaseModel)GetValue(DetailProperty); }
            set
            {
                // Equal values return early, so no change notification is raised for them.
                if (Equals(Detail, value))
                {
                    return;
                }

                SetValue(DetailProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty IsItalicProperty =
            BindableProperty.Create("IsItalic", typeof(bool), typeof(QUAVIVIAParagraphCellView), false, BindingMode.OneWay);

        public bool IsItalic
        {
            get { return (bool)GetValue(IsItalicProperty); }
            set
            {
                if (IsItalic == value)
                {
                    return;
                }

                SetValue(IsItalicProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(QUAVIVIAParagraphCellView), null, BindingMode.OneWay);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                if (Equals(Command, value))
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public QUAVIVIAParagraphCellView()
        {
            InitializeComponent();

            _viewScriptureAction = new Action<string>(OnTitleClicked);
            // The size depends on platform and device type: iOS phone 20, iOS tablet or other 30,
            // other-platform phone 24, other 34.
            _fontSize = Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS ? Xamarin.Essentials.DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Phone ? 20 : 30 : Xamarin.Essentials.DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Phone ? 24 : 34;
        }

        private void OnTitleClicked(string key)
        {
            // Does nothing while no Command is bound.
            Command?.Execute(key);
        }

        static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null Detail skips formatting, so the label keeps its previous text.
            if (bindable is QUAVIVIAParagraphCellView view && newValue != null)
            {
                // The font choices depend on IsItalic, and the same action delegate is passed in
                // for every clickable part.
                var formattedString = StringToFormattedStringConverter.FormatStringWithFontSizeAndCustomFonts(((IBaseModel)newValue).Value, view._fontSize, view._fontSize, view.IsItalic ? "Lato-BoldItalic" : "Lato-Bold", "Lato-Italic", view.IsItalic ? "Lato-Italic" : "Lato-Regular", view._viewScriptureAction);
                view.Paragraph.FormattedText = formattedString;
            }
        }
    }
}
