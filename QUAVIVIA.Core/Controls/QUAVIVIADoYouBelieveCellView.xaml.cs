/*
 * Shows a label that joins two bound StudyContent values: the prefix in bold purple, then a space,
 * then the detail in regular type. Changing either property rebuilds the label's formatted text,
 * but only once both values are StudyContent instances, so whichever of the two is set second
 * first fills the label. The font size is chosen once, at construction, from the device's platform
 * and idiom.
 */
using System;
using System.Linq;
using QUAVIVIA.Core.Helpers;
using QUAVIVIA.Core.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVIVIADoYouBelieveCellView
    {
        private int _fontSize;

        public QUAVIVIADoYouBelieveCellView()
        {
            InitializeComponent();

            // iOS phone gives 20 and other iOS idioms 30; other platforms give 24 on phone and 34
            // otherwise.
            _fontSize = DeviceInfo.Platform == DevicePlatform.iOS ?
            DeviceInfo.Idiom == DeviceIdiom.Phone ? 20 : 30 :
            DeviceInfo.Idiom == DeviceIdiom.Phone ? 24 : 34;
        }

        public StudyContent Prefix
        {
            set
            {
                // An unchanged value returns early, skipping both the store and the extra change
                // notification.
                if (Equals(Prefix, value))
                    return;
                SetValue(PrefixProperty, value);
                OnPropertyChanged();
            }
            get
            {
                return (StudyContent)GetValue(PrefixProperty);
            }
        }
        public static BindableProperty PrefixProperty =
            BindableProperty.Create(
                propertyName: "Prefix",
                returnType: typeof(StudyContent),
                declaringType: typeof(QUAVIVIADoYouBelieveCellView),
                defaultValue: default(StudyContent),
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnPrefixPropertyChanged);

        public StudyContent Detail
        {
            set
            {
                if (Equals(Detail, value))
                    return;
                SetValue(DetailProperty, value);
                OnPropertyChanged();
            }
            get
            {
                return (StudyContent)GetValue(DetailProperty);
            }
        }
        public static BindableProperty DetailProperty =
            BindableProperty.Create(
                propertyName: "Detail",
                returnType: typeof(StudyContent),
                declaringType: typeof(QUAVIVIADoYouBelieveCellView),
                defaultValue: default(StudyContent),
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnDetailPropertyChanged);

        private static void OnPrefixPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as QUAVIVIADoYouBelieveCellView;

            // If the new value is null or the detail is unset, the label is not rebuilt and keeps
            // its previous text.
            if (control.Detail is StudyContent && newValue is StudyContent)
                control.SetSpans();
        }

        private static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as QUAVIVIADoYouBelieveCellView;

            // This mirrors the prefix check, so the label is built only when both values are
            // present.
            if (control.Prefix is StudyContent && newValue is StudyContent)
                control.SetSpans();
        }

        private void SetSpans()
        {
            var doYouBelStr = new FormattedString();
            // Only the first span of this result is used below, so any further spans from the
            // converter are dropped.
            var prefixStr = StringToFormattedStringConverter.FormatStringWithFontSizeAndCustomFonts(Prefix.Value, _fontSize, _fontSize, "Lato-Bold", "Lato-Bold", "Lato-Bold");
            // The purple colour is read from the application resources and set on the span before
            // it is moved into the combined string.
            prefixStr.Spans.FirstOrDefault().TextColor = (Color)Application.Current.Resources["QUAVIVIAPurple"];
            var detailStr = StringToFormattedStringConverter.FormatStringWithFontSizeAndCustomFonts(Detail.Value, _fontSize, _fontSize, "Lato-Regular", "Lato-Regular", "Lato-Regular");
            doYouBelStr.Spans.Add(prefixStr.Spans.FirstOrDefault());
            doYouBelStr.Spans.Add(new Span { Text = " " });
            doYouBelStr.Spans.Add(detailStr.Spans.FirstOrDefault());
            // The whole formatted text is replaced on each call, so repeated changes never add up
            // spans.
            DoYouBelieveLabel.FormattedText = doYouBelStr;
        }
    }
}
