/*
 * Shows a scripture item: setting the Scripture bindable property runs a callback that copies its
 * Reference and Value into two labels.
 */
using QUAVIVIA.Core.Models;
using Xamarin.Forms;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIAFullPageScriptureFocusCellView : ContentView
    {
        public QUAVIVIAFullPageScriptureFocusCellView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to null and binds one way; each change is handled by
        /// OnScripturePropertyChanged.
        /// </summary>
        public static BindableProperty ScriptureProperty = BindableProperty.Create(
          "Scripture", typeof(IBaseModel), typeof(QUAVIVIAFullPageScriptureFocusCellView),
          null, BindingMode.OneWay, null, OnScripturePropertyChanged);

        public IBaseModel Scripture
        {
            get => (IBaseModel)GetValue(ScriptureProperty);
            set
            {
                // Assigning an equal value returns early, so no change notification is raised.
                if (Equals(Scripture, value))
                {
                    return;
                }
                SetValue(ScriptureProperty, value);
                OnPropertyChanged(nameof(Scripture));
            }
        }

        private static void OnScripturePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value leaves both labels showing their previous text; any non-null value must
            // be a ScriptureContent, or the casts below throw InvalidCastException.
            if (bindable is QUAVIVIAFullPageScriptureFocusCellView view && newValue != null)
            {
                view.ReferenceLabel.Text = ((ScriptureContent)newValue).Reference;
                view.DetailLabel.Text = ((ScriptureContent)newValue).Value;
            }
        }
    }
}
