/*
 * Shows one scripture study entry as a header, a formatted detail and a footer, each taken from
 * the Value of a StudyContent bound to this view. Each bindable property's change callback writes
 * its value into the matching label, so updates from bindings reach the screen without going
 * through the CLR setters. A font size picked once in the constructor and a delegate that runs
 * Command feed the detail formatting, which lets tappable parts of the detail text raise Command
 * with a key string.
 */
using QUAVIVIA.Core.Helpers;
using QUAVIVIA.Core.Models;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIAResponsiveScriptureCellView : ContentView
    {
        /// <summary>
        /// Set once per instance in the constructor. The detail formatting receives it cast to int,
        /// for both of its size arguments.
        /// </summary>
        private double _fontSize;
        public static BindableProperty HeaderProperty = BindableProperty.Create("Header", typeof(StudyContent), typeof(QUAVIVIAResponsiveScriptureCellView), default(StudyContent), BindingMode.OneWay, propertyChanged: OnHeaderPropertyChanged);
        public static BindableProperty DetailProperty = BindableProperty.Create("Detail", typeof(StudyContent), typeof(QUAVIVIAResponsiveScriptureCellView), default(StudyContent), BindingMode.OneWay, propertyChanged: OnDetailPropertyChanged);
        public static BindableProperty FooterProperty = BindableProperty.Create("Footer", typeof(StudyContent), typeof(QUAVIVIAResponsiveScriptureCellView), default(StudyContent), BindingMode.OneWay, propertyChanged: OnFooterPropertyChanged);

		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(QUAVIVIAResponsiveScriptureCellView));

		/// <summary>
		/// Handed to the detail formatter so that taps in the formatted text reach OnTitleClicked.
		/// </summary>
		private System.Action<string> _viewScriptureAction;

        public QUAVIVIAResponsiveScriptureCellView()
        {
            InitializeComponent();

            // iOS gets 20 on a phone and 30 on any other idiom; every other platform gets 24 on a
            // phone and 34 otherwise.
            _fontSize = DeviceInfo.Platform == DevicePlatform.iOS
                ? (DeviceInfo.Idiom == DeviceIdiom.Phone ? 20 : 30)
                : (DeviceInfo.Idiom == DeviceIdiom.Phone ? 24 : 34);

            // OnDetailPropertyChanged reads this delegate and _fontSize, so a Detail that arrives
            // before they are set formats with a size of 0 and no action.
            _viewScriptureAction = new System.Action<string>(OnTitleClicked);
        }

        private void OnTitleClicked(string key)
        {
            // Does nothing when no Command is bound.
            Command?.Execute(key);
        }

		public StudyContent Header
        {
            get
            {
                return (StudyContent)GetValue(HeaderProperty);
            }
            set
            {
                // Skips SetValue and the extra notification when the new value equals the current
                // one.
                if (object.Equals(Header, value))
                {
                    return;
                }

                SetValue(HeaderProperty, value);
                OnPropertyChanged("Header");
            }
        }

        public StudyContent Detail
        {
            get
            {
                return (StudyContent)GetValue(DetailProperty);
            }
            set
            {
                if (object.Equals(Detail, value))
                {
                    return;
                }

                SetValue(DetailProperty, value);
                OnPropertyChanged("Detail");
            }
        }

        public StudyContent Footer
        {
            get
            {
                return (StudyContent)GetValue(FooterProperty);
            }
            set
            {
                if (object.Equals(Footer, value))
                {
                    return;
                }

                SetValue(FooterProperty, value);
                OnPropertyChanged("Footer");
            }
        }
        public System.Windows.Input.ICommand Command
        {
        	get
        	{
        		return (System.Windows.Input.ICommand)GetValue(CommandProperty);
        	}
        	set
        	{
        		if (object.Equals(Command, value))
        		{
        			return;
        		}

        		SetValue(CommandProperty, value);
        		OnPropertyChanged("Command");
        	}
        }

        static void OnHeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as QUAVIVIAResponsiveScriptureCellView;
            // A null value leaves HeaderLabel showing its previous text.
            var studyContent = (StudyContent)newValue;

            if (view != null && newValue != null)
            {
                view.HeaderLabel.Text = studyContent.Value;
            }
        }

        static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as QUAVIVIAResponsiveScriptureCellView;
            var studyContent = (StudyContent)newValue;

            if (view != null && newValue != null)
            {
                // Bold, italic and regular Lato faces are passed by name, and the same size is
                // used in both size slots.
                FormattedString formattedString = StringToFormattedStringConverter.FormatStringWithFontSizeAndCustomFonts(studyContent.Value, (int)view._fontSize, (int)view._fontSize, "Lato-Bold", "Lato-Italic", "Lato-Regular", view._viewScriptureAction);
                view.DetailLabel.FormattedText = formattedString;
            }
        }

        static void OnFooterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as QUAVIVIAResponsiveScriptureCellView;
            var studyContent = (StudyContent)newValue;

            // FooterLabel becomes visible only once a non-null Footer arrives. A later null leaves
            // both its text and its visibility as they were.
            if (view != null && newValue != null)
            {
                view.FooterLabel.Text = studyContent.Value;
                view.FooterLabel.IsVisible = true;
            }
        }

    }
}
