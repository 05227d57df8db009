/*
 * Shows one supplemental scripture entry as a Xamarin.Forms view with a header label, a formatted
 * detail label and a bracketed item number. Each bindable property has a static change callback
 * that writes straight into the named labels, so a label shows the last non-null value it
 * received. Taps on the header and tappable spans in the detail text both go through
 * OnTitleClicked, which passes a key string to the bound Command. ScriptureOne and Header both
 * write HeaderLabel, so the one assigned last decides the header text.
 */
using QUAVIVIA.Core.Helpers;
using QUAVIVIA.Core.Models;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVIVIASupplementalScriptureCellView : ContentView
    {
        /// <summary>
        /// Set once in the constructor and used for both size arguments when the detail text is
        /// formatted.
        /// </summary>
        private int _fontSize;
        /// <summary>
        /// Kept as a delegate so the detail formatter can link tapped spans back to OnTitleClicked.
        /// </summary>
        private Action<string> _viewScriptureAction;

        public QUAVIVIASupplementalScriptureCellView()
        {
            InitializeComponent();

            _viewScriptureAction = OnTitleClicked;
            // Chosen by platform and idiom: an iOS phone gets 20, an iOS tablet 30, a phone on any
            // other platform 24, and any other device 34.
            _fontSize = DeviceInfo.Platform == DevicePlatform.iOS ? (DeviceInfo.Idiom == DeviceIdiom.Phone ? 20 : 30) : (DeviceInfo.Idiom == DeviceIdiom.Phone ? 24 : 34);
        }

        private void OnTitleClicked(string key)
        {
            // Taps are silently ignored when no Command is bound.
            Command?.Execute(key);
        }

        public static BindableProperty ScriptureOneProperty = BindableProperty.Create(
           propertyName: "ScriptureOne",
           returnType: typeof(IBaseModel),
           declaringType: typeof(QUAVIVIASupplementalScriptureCellView),
           defaultValue: null,
           propertyChanged: OnScriptureOnePropertyChanged);

        public IBaseModel ScriptureOne
        {
            get => (IBaseModel)GetValue(ScriptureOneProperty);
            set
            {
                // Bindings write through SetValue directly, so this equality check and the extra
                // OnPropertyChanged only run when code assigns the CLR property.
                if (Equals(ScriptureOne, value)) return;
                SetValue(ScriptureOneProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty HeaderProperty = BindableProperty.Create(
          propertyName: "Header",
          returnType: typeof(StudyContent),
          declaringType: typeof(QUAVIVIASupplementalScriptureCellView),
          defaultValue: null, 
          propertyChanged: OnHeaderPropertyChanged);

        public StudyContent Header
        {
            get => (StudyContent)GetValue(HeaderProperty);
            set
            {
                if (Equals(Header, value)) return;
                SetValue(HeaderProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty DetailProperty = BindableProperty.Create(
         propertyName: "Detail",
         returnType: typeof(StudyContent),
         declaringType: typeof(QUAVIVIASupplementalScriptureCellView),
         defaultValue: null,
         propertyChanged: OnDetailPropertyChanged);

        public StudyContent Detail
        {
            get => (StudyContent)GetValue(DetailProperty);
            set
            {
                if (Equals(Detail, value)) return;
                SetValue(DetailProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            propertyName: "Command",
            returnType: typeof(ICommand),
            declaringType: typeof(QUAVIVIASupplementalScriptureCellView),
            defaultValue: default(ICommand));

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

        public static readonly BindableProperty ItemNumberProperty = BindableProperty.Create(
            propertyName: "ItemNumber",
            returnType: typeof(int),
            declaringType: typeof(QUAVIVIASupplementalScriptureCellView),
            defaultValue: default(int),
            propertyChanged: OnItemNumberPropertyChanged);

        public int ItemNumber
        {
            get => (int)GetValue(ItemNumberProperty);
            set
            {
                if (ItemNumber == value)
                    return;
                SetValue(ItemNumberProperty, value);
                OnPropertyChanged();
            }
        }

        private static void OnScriptureOnePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (bindable as QUAVIVIASupplementalScriptureCellView);

            if(control != null)
            {
                if(newValue != null)
                {
                    // Expects a ScriptureContent even though the property is typed as IBaseModel;
                    // the header shows its Reference.
                    control.HeaderLabel.Text = ((ScriptureContent)newValue).Reference;

                    // Each new scripture replaces the old recognizer instead of adding to it,
                    // otherwise one tap would fire the keys of every earlier value.
                    control.HeaderLabel.GestureRecognizers.Clear();
                    control.HeaderLabel.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = new Command(() =>
                        {
                            // The lambda captures newValue, so a tap reports the key of the
                            // scripture assigned at that time.
                            control.OnTitleClicked(((ScriptureContent)newValue).Key);
                        })
                    });
                }
            }
        }

        private static void OnHeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (bindable as QUAVIVIASupplementalScriptureCellView);
            if (control != null)
            {
                // A null value leaves the previous header text in place rather than clearing it.
                if (newValue != null)
                {
                    control.HeaderLabel.Text = ((StudyContent)newValue).Value;
                }
            }
        }

        private static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (bindable as QUAVIVIASupplementalScriptureCellView);
            if (control != null)
            {
                if (newValue != null)
                {
                    // Turns the raw detail text into spans using the Lato bold, italic and regular
                    // fonts at the platform size, with tappable parts wired to
                    // _viewScriptureAction.
                    FormattedString formattedString = StringToFormattedStringConverter.FormatStringWithFontSizeAndCustomFonts(((IBaseModel)newValue).Value, control._fontSize, control._fontSize, "Lato-Bold", "Lato-Italic", "Lato-Regular", control._viewScriptureAction);

                    // As with the header, a null Detail keeps the old formatted text.
                    control.DetailLabel.FormattedText = formattedString;
                }
            }
        }

        private static void OnItemNumberPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (bindable as QUAVIVIASupplementalScriptureCellView);
            if (control != null)
            {
                // Because the default is 0 and change callbacks only fire on a real change,
                // assigning 0 first leaves the label's initial text; a value of 3 shows "(3)".
                if (newValue != null)
                    control.ItemNumberLabel.Text = $"({((int)newValue)})";
            }
        }
    }
}
