/*
 * A Xamarin.Forms view that wraps a list and a loading spinner and exposes three bindable
 * properties for the items, the loading flag and a selection command. Each property's change
 * callback pushes the new value into the matching inner control, so bindings drive the controls
 * directly. Each CLR setter skips equal values, then stores the value and raises PropertyChanged.
 * When the inner list raises ItemSelected, the current command runs with the selected item.
 */
namespace QUAVIVIA.Core.Controls {
	using System.Collections;
	using System.Windows.Input;
	using Xamarin.Forms;

	public partial class LanguageOptionsListView : ContentView {
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(LanguageOptionsListView), null, BindingMode.OneWay, null, OnItemsSourcePropertyChanged);
		public static readonly BindableProperty LoadingProperty = BindableProperty.Create(nameof(Loading), typeof(bool), typeof(LanguageOptionsListView), false, BindingMode.OneWay, null, OnLoadingPropertyChanged);
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(ICommand), typeof(LanguageOptionsListView), null, BindingMode.OneWay, null, OnSelectedItemPropertyChanged);
		/// <summary>
		/// Remembers the handler now attached to ListView.ItemSelected, so a later command change
		/// can detach exactly that handler before adding its replacement.
		/// </summary>
		private System.EventHandler<SelectedItemChangedEventArgs> _itemSelected;


		public LanguageOptionsListView() {
			// Builds the XAML content and sets the named ListView and ActivitySpinner that the
			// change callbacks write to.
			this.InitializeComponent();
		}
		public IEnumerable ItemsSource {
			set {
				// An equal value returns early, so no SetValue call and no duplicate
				// PropertyChanged notification is raised.
				if (object.Equals(this.ItemsSource, value)) {
					return;
				}

				this.SetValue(ItemsSourceProperty, value);
				this.OnPropertyChanged(nameof(this.ItemsSource));
			}

			get {
				return (IEnumerable)this.GetValue(ItemsSourceProperty);
			}
		}

		private static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			if (bindable is LanguageOptionsListView view) {
				// A null source clears the list.
				view.ListView.ItemsSource = newValue as IEnumerable;
			}
		}


		public bool Loading {
			set {
				if (this.Loading == value) {
					return;
				}

				this.SetValue(LoadingProperty, value);
				this.OnPropertyChanged(nameof(this.Loading));
			}

			get {
				return (bool)this.GetValue(LoadingProperty);
			}
		}

		private static void OnLoadingPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			if (bindable is LanguageOptionsListView view) {
				var loading = (bool)newValue;
				// Both flags follow the value, so the spinner runs only while Loading is true.
				view.ActivitySpinner.IsRunning = view.ActivitySpinner.IsEnabled = loading;
			}
		}


		public ICommand SelectedItem {
			set {
				if (object.Equals(this.SelectedItem, value)) {
					return;
				}

				this.SetValue(SelectedItemProperty, value);
				this.OnPropertyChanged(nameof(this.SelectedItem));
			}

			get {
				return (ICommand)this.GetValue(SelectedItemProperty);
			}
		}

		private static void OnSelectedItemPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			if (bindable is LanguageOptionsListView view) {
				var command = (ICommand)newValue;

				// Each new command's handler replaces the earlier one; a null command's handler does
				// nothing.
				view.ListView.ItemSelected -= view._itemSelected;
				// The lambda captures this command value, so a later SelectedItem change works
				// only through this callback detaching and re-attaching a handler.
				view._itemSelected = (s, e) => command?.Execute(e.SelectedItem);
				view.ListView.ItemSelected += view._itemSelected;
			}
		}
	}
}
