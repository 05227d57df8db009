/*
 * Supplies the first Acts screen with two notice cells. PopulateViewModelData fills one cell with
 * a scripture passage, a question and paragraphs. It fills the other with a notice title and
 * paragraphs. Both draw on the base class's ScriptureContent and StudyContent lookups. Every entry
 * is optional, so a missing key just leaves a cell shorter. The next-page command moves on to the
 * second Acts screen.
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
    [Preserve(AllMembers = true)]
    public class ActsOneViewModel : BaseViewModel
    {
        #region -- Private Setters --

        private NoticeCellViewModel _paragraphNoticeCellViewModel;

        #endregion

        #region -- Public Setters --

        public NoticeCellViewModel ParagraphNoticeCellViewModel
        {
            get { return _paragraphNoticeCellViewModel; }
            set
            {
                // Stops a repeat notification when the same instance is assigned again.
                if (Equals(_paragraphNoticeCellViewModel, value))
                {
                    return;
                }

                _paragraphNoticeCellViewModel = value;
                OnPropertyChanged();
            }
        }

        private NoticeCellViewModel _noticeCellViewModel;

        public NoticeCellViewModel NoticeCellViewModel
        {
            get { return _noticeCellViewModel; }
            set
            {
                if (Equals(_noticeCellViewModel, value))
                {
                    return;
                }

                _noticeCellViewModel = value;
                OnPropertyChanged();
            }
        }

        public ActsOneViewModel(
            IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.Acts)
        {
        }

        #endregion

        #region -- Overrides --

        /// <summary>
        /// The override returns void, so nothing awaits this navigation or sees its failures.
        /// </summary>
        protected override async void OnNextPageCommand()
        {
            // The leading slash makes this an absolute Prism URI. It rebuilds the stack as
            // MasterDetail, Navigation, ActsTwo instead of pushing onto the current page.
            await NavigationService.NavigateAsync("/MasterDetail/Navigation/ActsTwo");
        }

        protected override Task PopulateViewModelData()
        {
            // Assigning the empty cell raises OnPropertyChanged at once, before any content has
            // been added.
            ParagraphNoticeCellViewModel = new NoticeCellViewModel(false);

            // Each entry is added only when its key is present, so absent content is skipped
            // without throwing. It is stored under the entry's own Key value.
            if (ScriptureContent.ContainsKey("Ac2_36-39"))
            {
                ParagraphNoticeCellViewModel.Scriptures.Add(ScriptureContent["Ac2_36-39"].Key, ScriptureContent["Ac2_36-39"]);
            }

            if (StudyContent.ContainsKey("Q3"))
            {
                ParagraphNoticeCellViewModel.StudyContents.Add(StudyContent["Q3"].Key, StudyContent["Q3"]);
            }

            if (StudyContent.ContainsKey("P3.1"))
            {
                ParagraphNoticeCellViewModel.StudyContents.Add(StudyContent["P3.1"].Key, StudyContent["P3.1"]);
            }

            if (StudyContent.ContainsKey("P3.2"))
            {
                ParagraphNoticeCellViewModel.StudyContents.Add(StudyContent["P3.2"].Key, StudyContent["P3.2"]);
            }

            if (StudyContent.ContainsKey("P3.3"))
            {
                ParagraphNoticeCellViewModel.StudyContents.Add(StudyContent["P3.3"].Key, StudyContent["P3.3"]);
            }

            // This second notification comes after filling, so bindings that read the cell when it
            // was assigned pick up the added scripture and paragraphs.
            RaisePropertyChanged(() => ParagraphNoticeCellViewModel);


            // The notice cell follows the same pattern: create it empty, add the title and
            // paragraphs that exist, then notify.
            NoticeCellViewModel = new NoticeCellViewModel(false);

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

            RaisePropertyChanged(() => NoticeCellViewModel);

            // Everything above runs synchronously, so an already completed task is returned.
            return Task.CompletedTask;
        }

        #endregion
    }
}
