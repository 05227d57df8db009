using System;
using System.Linq;
using QUAVIVIA.Core.Controls;
using QUAVIVIA.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ASMasterDetailPage : MasterDetailPage
    {
        public ASMasterDetailPage()
        {
            this.InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context or one of another type leaves the menu as it is.
            var viewModel = BindingContext as ASMasterDetailViewModel;
            if (viewModel == null)
                return;

            viewModel.PropertyChanged += (sender, args) =>
            {
                // Other property changes on the view model are ignored.
                if (!args.PropertyName.Equals("MenuItems"))
                    return;

                var vm = sender as ASMasterDetailViewModel;
                BuildMenu(vm.MenuItems);
            };

            // An empty menu, or none when there was no study text to build it from, is skipped
            // here; a later MenuItems change still rebuilds it.
            if (viewModel.MenuItems?.Any() == true)
            {
                BuildMenu(viewModel.MenuItems);
            }
        }

        void BuildMenu(System.Collections.Generic.List<ASMenuItemView> items)
        {
            // Clearing first keeps entries from an earlier build from being duplicated.
            MasterMenu.Children.Clear();
            foreach (var item in items)
            {
                MasterMenu.Children.Add(item);
            }
        }
    }
}
