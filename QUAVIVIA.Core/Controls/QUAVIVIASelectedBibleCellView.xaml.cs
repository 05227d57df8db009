/*
 * Displays a chosen Bible version's title, source URL and license URL, and turns taps on those
 * labels into outside actions. Setting Detail, directly or through a binding, runs
 * OnDetailPropertyChanged, which copies the version's fields into the three labels. The
 * constructor wires the gestures. A title tap raises Tapped, and a tap on either URL label passes
 * that label's URL string to the bound UrlCommand.
 */
using System;
using System.Windows.Input;
using QUAVIVIA.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVIVIASelectedBibleCellView : ContentView
    {
        /// <summary>
        /// Raised only by taps on the title label, with this view as sender and empty event args.
        /// </summary>
        public event EventHandler<EventArgs> Tapped;

        /// <summary>
        /// Bound two-way, and every change, including one made by a binding, runs
        /// OnDetailPropertyChanged to refresh the labels.
        /// </summary>
        public static BindableProperty DetailProperty = BindableProperty.Create(
            propertyName: "Detail",
            returnType: typeof(IBaseModel),
            declaringType: typeof(QUAVIVIASelectedBibleCellView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnDetailPropertyChanged
        );
        public IBaseModel Detail
        {
            get { return GetValue(DetailProperty) as IBaseModel; }
            set
            {
                // Skips SetValue and the extra notification when object.Equals finds the value
                // unchanged.
                if (object.Equals(this.Detail, value))
                    return;

                SetValue(DetailProperty, value);
                OnPropertyChanged("Detail");
            }
        }

        /// <summary>
        /// Whichever URL label was tapped sends its URL string to this command as the execute
        /// parameter.
        /// </summary>
        public static readonly BindableProperty UrlCommandProperty = BindableProperty.Create(
            propertyName: "UrlCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(QUAVIVIASelectedBibleCellView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );
        public ICommand UrlCommand
        {
            get { return GetValue(UrlCommandProperty) as ICommand; }
            set
            {
                if (object.Equals(this.UrlCommand, value))
                    return;

                SetValue(UrlCommandProperty, value);
                OnPropertyChanged("UrlCommand");
            }
        }

        private static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as QUAVIVIASelectedBibleCellView;
            // A direct cast, so the value must be a BibleVersionOption or null. Null leaves the
            // labels showing the previous version.
            var detail = (BibleVersionOption)newValue;
            if (view != null && detail != null)
            {
                // For example, DisplayName "King James Version" and Acronym "KJV" give "King James
                // Version - KJV".
                view.TitleLabel.Text = detail.DisplayName + " - " + detail.Acronym;
                view.UrlLabel.Text = detail.Source;
                view.LicenseUrlLabel.Text = detail.LicenseURL;
            }
        }

        public QUAVIVIASelectedBibleCellView()
        {
            InitializeComponent();

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Tapped?.Invoke(this, new EventArgs());
            TitleLabel.GestureRecognizers.Add(tap);

            // Detail is read when the label is tapped, not when the view is built, so a later
            // change of Detail sends the new license URL.
            var licenseUrlLabelTap = new TapGestureRecognizer
            {
                Command = new Command(() => UrlCommand?.Execute(((BibleVersionOption)Detail).LicenseURL))
            };
            LicenseUrlLabel.GestureRecognizers.Add(licenseUrlLabelTap);
            // Same as the license tap, but it sends the version's Source field instead.
            var urlLabelTap = new TapGestureRecognizer
            {
                Command = new Command(() => UrlCommand?.Execute(((BibleVersionOption)Detail).Source))
            };
            UrlLabel.GestureRecognizers.Add(urlLabelTap);


        }

    }

}
