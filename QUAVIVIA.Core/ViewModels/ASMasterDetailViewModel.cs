/*
 * Builds the side menu for the master-detail shell. SetupMenuItems, an override of the base view
 * model, creates one entry per study section. Each entry is titled from StudyContent and bound to
 * the shared NavigationCommand, with a relative navigation path as its parameter. The finished
 * list is published through MenuItems.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QUAVIVIA.Core.Controls;
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Support.Enums;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class ASMasterDetailViewModel : BaseViewModel, INavigationAware, INavigatedAware
    {
        #region -- Ctor --

        /// <summary>
        /// Backing field for MenuItems; it stays null until SetupMenuItems assigns a list.
        /// </summary>
        private List<ASMenuItemView>_menuItems;

        public ASMasterDetailViewModel(IAggregatedServices aggregatedServices) :base(aggregatedServices, AppSectionEnum.Menu)
        {
        }

        #endregion

        #region -- Public Properties --

        public List<ASMenuItemView> MenuItems
        {
            get { return _menuItems; }
            set
            {
                // List<T> does not override Equals, so this is a reference comparison. A newly
                // built list always notifies, while reassigning the same instance does nothing
                // even if its contents changed.
                if (Equals(MenuItems, value))
                {
                    return;
                }

                _menuItems = value;
                // Two base-class notification calls follow, so listeners may receive the MenuItems
                // change more than once.
                RaisePropertyChanged(() => MenuItems);
                OnPropertyChanged();
            }
        }

        #endregion

        protected override Task SetupMenuItems()
        {
            List<ASMenuItemView> list = new List<ASMenuItemView>();
            // The style lookup sits outside the try, so a missing or mistyped "ActionItemStyle"
            // resource throws from this method instead of being logged.
            var style = (Style)Xamarin.Forms.Application.Current.Resources["ActionItemStyle"];

            // Entries are added in display order. If any StudyContent lookup throws, the items
            // added before it are kept and the rest are dropped.
            try
            {
                list.Add(new ASMenuItemView { Title = this.StudyContent["Welcome"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/Welcome", Style = style});
                list.Add(new ASMenuItemView { Title = this.StudyContent["Preparation"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/Preparation", Style = style });
                list.Add(new ASMenuItemView { Title = this.StudyContent["Introduction"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/Introduction", Style = style });

                list.Add(new ASMenuItemView { Title = this.StudyContent["Gospels"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/Gospels", Style = style });
                // Content keys and routes differ here: "Acts1" opens "Navigation/Acts" and "Acts2"
                // opens "Navigation/ActsTwo".
                list.Add(new ASMenuItemView { Title = this.StudyContent["Acts1"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/Acts", Style = style });
                list.Add(new ASMenuItemView { Title = this.StudyContent["Acts2"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/ActsTwo", Style = style });
                list.Add(new ASMenuItemView { Title = this.StudyContent["Epistles"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/Epistles", Style = style });
                list.Add(new ASMenuItemView { Title = this.StudyContent["Conclusion"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/Conclusion", Style = style });

                list.Add(new ASMenuItemView { Title = this.StudyContent["Supplemental"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/Supplemental", Style = style });

                list.Add(new ASMenuItemView { Title = this.StudyContent["About"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/About", Style = style });
                // Settings is the last item and the only one with HideDivider set.
                list.Add(new ASMenuItemView { Title = this.StudyContent["Settings"].Value, Command = this.NavigationCommand, CommandParameter = "Navigation/Settings", Style = style, HideDivider = true});
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }

            // This is assigned even after a caught failure, so the menu shows whatever entries
            // were built, possibly none.
            MenuItems = list;

            // All the work is synchronous; the completed task only satisfies the override's
            // signature.
            return Task.CompletedTask;
        }
    }
}
