/*
 * Builds the one notice cell for the Acts2 section and then moves on to the Epistles page.
 * PopulateViewModelData reads only the inherited StudyContent. It replaces the cell with a new
 * one, copies in whichever of NoticeTitle and NoticeP1 to NoticeP5 are present, and then raises
 * the change notice again once the cell is filled. OnNextPageCommand uses the inherited
 * NavigationService.
 */
using System;
using System.Threading.Tasks;
using QUAVIVIA.Core.Controls;
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Support.Enums;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms.Internals;

namespace QUAVIVIA.Core.ViewModels
{
    /// <summary>
    /// Keeps every member of this class when the linker trims the assembly.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ActsTwoViewModel : BaseViewModel
    {
        #region -- Private Members --

        private NoticeCellViewModel _noticeCellViewModel;

        #endregion

        #region -- Public Setters --

        public NoticeCellViewModel NoticeCellViewModel
        {
            get { return _noticeCellViewModel; }
            set
            {
                // If the same instance is assigned again, or null is assigned while the field is
                // already null, no notice is sent.
                if (Equals(_noticeCellViewModel, value))
                {
                    return;
                }

                _noticeCellViewModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hands the services and the Acts2 section to the base class. ActsOneViewModel passes Acts
        /// here instead.
        /// </summary>
        public ActsTwoViewModel(
            IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.Acts2)
        {
        }
        #endregion

        #region -- Overrides --

        /// <summary>
        /// Absolute URI, so the Epistles page starts a fresh stack under MasterDetail.
        /// </summary>
        protected override async void OnNextPageCommand()
        {
            await NavigationService.NavigateAsync("/MasterDetail/Navigation/Epistles");
        }

        protected override Task PopulateViewModelData()
        {
            // Passes true where ActsOne passes false; the flag is the only difference between the
            // two cells' construction.
            NoticeCellViewModel = new NoticeCellViewModel(true);

            // A missing key only leaves out that paragraph. For example, if only NoticeTitle and
            // NoticeP2 exist, the cell ends with two entries.
            if (StudyContent.ContainsKey("NoticeTitle"))
            {
                NoticeCellViewModel.StudyContents.Add(StudyContent["NoticeTitle"].Key, StudyContent["NoticeTitle"]);
            }

            if (StudyContent.ContainsKey("NoticeP1"))
            {
                NoticeCellViewModel.StudyContents.Add(StudyContent["NoticeP1"].Key, StudyContent["NoticeP1"]);
            }

            if (StudyContent.ContainsKey("NoticeP2"))
            {
                NoticeCellViewModel.StudyContents.Add(StudyContent["NoticeP2"].Key, StudyContent["NoticeP2"]);
            }

            if (StudyContent.ContainsKey("NoticeP3"))
            {
                NoticeCellViewModel.StudyContents.Add(StudyContent["NoticeP3"].Key, StudyContent["NoticeP3"]);
            }

            // NoticeP4 and NoticeP5 are read here but not in ActsOneViewModel.
            if (StudyContent.ContainsKey("NoticeP4"))
            {
                NoticeCellViewModel.StudyContents.Add(StudyContent["NoticeP4"].Key, StudyContent["NoticeP4"]);
            }

            if (StudyContent.ContainsKey("NoticeP5"))
            {
                NoticeCellViewModel.StudyContents.Add(StudyContent["NoticeP5"].Key, StudyContent["NoticeP5"]);
            }

            // Raised again because the paragraphs were added after the setter had already notified
            // with an empty cell.
            RaisePropertyChanged(() => NoticeCellViewModel);

            return Task.CompletedTask;
        }

        #endregion
    }
}
