/*
 * Base content page that, on Android, runs a shared static hook every time a page is constructed,
 * and sends the hardware back button to the bound view model's PreviousPageCommand. It also
 * declares a bindable BackCommand.
 */
using QUAVIVIA.Core.ViewModels;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    public class ASContentPage : ContentPage
    {
        public static readonly BindableProperty BackCommandProperty =
                BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(ASContentPage));
        public ICommand BackCommand
        {
            get => (ICommand)GetValue(BackCommandProperty);
            set
            {
                if (object.Equals(BackCommand, value)) return;
                SetValue(BackCommandProperty, value);
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Static, so one hook serves every page; it must be assigned before the first page is
        /// created on Android, because the constructor invokes it there without a null check.
        /// </summary>
        public static Action AndroidAction { get; set; }
        public ASContentPage()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
            {
                AndroidAction();
            }
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            BaseViewModel viewModel = (BaseViewModel)this.BindingContext;
            if (BindingContext == null || viewModel == null || viewModel.PreviousPageCommand == null)
                return false;
            ((Prism.Commands.DelegateCommand)viewModel.PreviousPageCommand).Execute();
            // Returning true reports the back press as handled, so the platform does not pop the
            // page itself; the false path above leaves default back navigation to happen.
            return true;
        }
    }
}
