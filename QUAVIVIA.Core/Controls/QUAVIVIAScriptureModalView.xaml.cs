/*
 * Shows a scripture's reference and formatted text in a modal view, with a bindable close command.
 * Setting Scripture fills both labels through its change callback, using a font size the
 * constructor picks from the platform and device idiom. Setting a non-null CloseCommand attaches a
 * tap recognizer to the close button, and that recognizer runs the command.
 */
using System.Windows.Input;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Helpers;

using Xamarin.Forms;
using Xamarin.Essentials;

namespace QUAVIVIA.Core.Controls
{
	public partial class QUAVIVIAScriptureModalView : ContentView
	{
		int _fontSize = 0;

		public static BindableProperty ScriptureProperty = BindableProperty.Create(nameof(Scripture), typeof(IBaseModel), typeof(QUAVIVIAScriptureModalView), default(object), BindingMode.TwoWay, propertyChanged: OnScripturePropertyChanged);
		public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(nameof(CloseCommand), typeof(ICommand), typeof(QUAVIVIAScriptureModalView),
			default(object), BindingMode.TwoWay, propertyChanged: OnCloseCommandPropertyChanged);

		public QUAVIVIAScriptureModalView()
		{
			InitializeComponent();
			// iOS phones get 20 and iOS non-phones 30; other platforms get 24 on phones and 34
			// otherwise.
			this._fontSize = (DeviceInfo.Platform == DevicePlatform.iOS ? DeviceInfo.Idiom == DeviceIdiom.Phone ? 20 : 30 : DeviceInfo.Idiom == DeviceIdiom.Phone ? 24 : 34);
		}

		public void OnCloseTapped()
		{
			// The command is read when the tap happens, so after it is set to null a tap does
			// nothing.
			CloseCommand?.Execute(null);
		}

		public IBaseModel Scripture
		{
			get => (IBaseModel)GetValue(ScriptureProperty);
			set
			{
				// An equal value returns before SetValue, so no change notification is raised.
				if (Equals(Scripture, value))
					return;
				SetValue(ScriptureProperty, value);
				OnPropertyChanged();
			}
		}

		public ICommand CloseCommand
		{
			get => (ICommand)GetValue(CloseCommandProperty);
			set
			{
				if (Equals(CloseCommand, value))
					return;
				SetValue(CloseCommandProperty, value);
				OnPropertyChanged();
			}
		}

		private static void OnScripturePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var instance = bindable as QUAVIVIAScriptureModalView;
			// A value that is not ScriptureContent, including null, leaves the labels with their
			// earlier text.
			var scripture = newValue as ScriptureContent;

			if (scripture == null)
				return;

			if (instance != null && scripture != null)
			{
				instance.ReferenceLabel.Text = scripture.Reference;
				instance.DetailLabel.FormattedText = scripture.Value.FormatStringWithFontSizeAndCustomFonts(instance._fontSize, instance._fontSize, "Lato-Bold", "Lato-Italic", "Lato-Regular");
			}
		}

		private static void OnCloseCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var content = bindable as QUAVIVIAScriptureModalView;

			// A null command keeps the old recognizer.
			if (content != null && newValue != null)
			{
				var tap = new TapGestureRecognizer
				{
					Command = new Command(() =>
					{
						content.OnCloseTapped();
					})
				};

				// Replaces the recognizer of an earlier command, so a tap closes once.
				content.CloseButton.GestureRecognizers.Clear();
				content.CloseButton.GestureRecognizers.Add(tap);
			}
		}
	}
}
