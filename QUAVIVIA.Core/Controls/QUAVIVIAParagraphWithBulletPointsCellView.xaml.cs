/*
 * Fills one study cell from a bound NoticeCellViewModel, using fixed keys for a tappable scripture
 * reference header, a formatted question paragraph and three plain paragraphs. The constructor
 * picks one font size from platform and idiom, and every label reuses it. Header taps go through
 * OnTitleClicked, and so does the action handed to the formatter; OnTitleClicked passes the key on
 * to the bindable Command. Content is filled only when the view model changes, so a new font size
 * or Command does not redraw labels that are already filled.
 */
using System;
using System.Windows.Input;

using QUAVIVIA.Core.Helpers;
using QUAVIVIA.Core.Models;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIAParagraphWithBulletPointsCellView : ContentView
    {

        // MARK: Variables
        //
        private double _fontSize;



        // MARK: Properties
        //
        public static BindableProperty ViewModelProperty = BindableProperty.Create(propertyName: nameof(ViewModel)
                                                                                  , returnType: typeof(NoticeCellViewModel)
                                                                                  , declaringType: typeof(QUAVIVIAParagraphWithBulletPointsCellView)
                                                                                  , defaultBindingMode: BindingMode.OneWay
                                                                                  , propertyChanged: OnViewModelPropertyChanged);

        public NoticeCellViewModel ViewModel
        {
            get { return (NoticeCellViewModel)GetValue(ViewModelProperty); }
            // Bindings write through SetValue directly, so this equality check only guards
            // assignments made in code.
            set
            {
                if (Equals(ViewModel, value))
                    return;
                SetValue(ViewModelProperty, value);
                OnPropertyChanged(nameof(ViewModel));
            }
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command)
                                                                                         , typeof(ICommand)
                                                                                         , typeof(QUAVIVIAParagraphWithBulletPointsCellView));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                if (Equals(Command, value))
                    return;
                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }

        /// <summary>
        /// Kept as a field so the formatter can be given a callback that belongs to this view
        /// instance.
        /// </summary>
        private Action<string> _viewScriptureAction;



        // MARK: Constructor
        //
        public QUAVIVIAParagraphWithBulletPointsCellView()
        {
            InitializeComponent();

            // Example: an iOS phone gets 20 and an iOS tablet gets 30. Any other platform gets 24
            // on a phone and 34 for every other idiom, such as an Android tablet.
            _fontSize = DeviceInfo.Platform == DevicePlatform.iOS ? (DeviceInfo.Idiom == DeviceIdiom.Phone ? 20 : 30) : (DeviceInfo.Idiom == DeviceIdiom.Phone ? 24 : 34);

            _viewScriptureAction = OnTitleClicked;
        }



        // MARK: Button Press Events
        //
        private void OnTitleClicked(string key)
        {
            // If no Command is bound, a tap does nothing.
            Command?.Execute(key);
        }



        // MARK: Property To View Methods
        //
        private static void OnViewModelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            // Runs only when the new value is a NoticeCellViewModel; setting null leaves the
            // previous content on screen.
            if (bindable is QUAVIVIAParagraphWithBulletPointsCellView content && newValue is NoticeCellViewModel viewModel)
            {

                // MARK: Header
                content.Reference.Text = viewModel.Scriptures["Ac2_36-39"].Reference;

                // Replaces the recognizer of an earlier view model, so a tap opens the passage once.
                content.Reference.GestureRecognizers.Clear();
                content.Reference.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                                                            Command = new Command(() => { content.OnTitleClicked("Ac2_36-39"); })
                });

                // The same size is passed for both size arguments, and the int cast drops nothing
                // because the sizes are whole numbers. The action lets the formatter call back
                // into OnTitleClicked with a key.
                var Q3FormattedText = StringToFormattedStringConverter.FormatStringWithFontSizeAndCustomFonts(viewModel.StudyContents["Q3"].Value
                                                                                                              , (int)content._fontSize
                                                                                                              , (int)content._fontSize
                                                                                                              , "Lato-Bold"
                                                                                                              , "Lato-Italic"
                                                                                                              , "Lato-Regular"
                                                                                                              , content._viewScriptureAction);

                content.Q3.FormattedText = Q3FormattedText;

                // These paragraphs get plain Text, so only their size is set here and none of the
                // formatter's fonts or callbacks apply to them.
                content.P31.Text = viewModel.StudyContents["P3.1"].Value;
                content.P31.FontSize = content._fontSize;
                content.P32.Text = viewModel.StudyContents["P3.2"].Value;
                content.P32.FontSize = content._fontSize;
                content.P33.Text = viewModel.StudyContents["P3.3"].Value;
                content.P33.FontSize = content._fontSize;

            }
        }
    }
}
