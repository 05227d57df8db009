/*
 * Backs the settings page: an info cell with the app version, the device platform and the local
 * database version, plus language and Bible version pickers. PopulateViewModelData fills the cell
 * from StudyContent labels and the stored DatabaseInfo row. LoadPageData reads the saved ids from
 * Preferences, loads the options from the database and selects the matching ones before calling
 * the base. Setting either selection writes its id to Preferences at once, and a null selection is
 * ignored.
 */
using QUAVIVIA.Core.Helpers;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Support.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using QUAVIVIA.Core.Interfaces;
using Xamarin.Essentials;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class SettingsViewModel : BaseViewModel
    {
        AppDataCellViewModel _appDataCellViewModel;
        private List<LanguageOption> _languages;
        private LanguageOption _selectedLanguage;
        private List<BibleVersionOption> _bibles;
        private BibleVersionOption _selectedBible;

        public SettingsViewModel(IAggregatedServices aggregatedServices)
            : base(aggregatedServices, AppSectionEnum.Settings)
        {
        }

        #region Overrides

        protected override Task PopulateViewModelData()
        {
            // A new cell is built on each call. Each title is set only when StudyContent has its
            // key, so a missing label leaves the title unset instead of throwing.
            AppDataCellViewModel = new AppDataCellViewModel();
            
            if (StudyContent.ContainsKey("AppVersion"))
            {
                AppDataCellViewModel.AppVersionTitle = StudyContent["AppVersion"].Value;
            }
            AppDataCellViewModel.AppVersion = AppVersionService.VersionNumber;

            if (StudyContent.ContainsKey("DeviceTitle"))
            {
                AppDataCellViewModel.DeviceTitle = StudyContent["DeviceTitle"].Value;
            }
            AppDataCellViewModel.DeviceInfo = $"{Xamarin.Essentials.DeviceInfo.Platform} {Xamarin.Essentials.DeviceInfo.VersionString}";

            // Version and date appear only when GetRecord finds a row. For an empty table it
            // returns null, and ShowDatabaseInfo is then left unset.
            var dbInfo = DatabaseService.GetRecord<DatabaseInfoModel>();
            if (dbInfo != null)
            {
                if (StudyContent.ContainsKey("DatabaseVersion"))
                {
                    AppDataCellViewModel.DatabaseVersionTitle = StudyContent["DatabaseVersion"].Value;
                }
                if (StudyContent.ContainsKey("DatabaseDate"))
                {
                    AppDataCellViewModel.DatabaseDateTitle = StudyContent["DatabaseDate"].Value;
                }
                AppDataCellViewModel.DatabaseDate = dbInfo.Date;
                AppDataCellViewModel.DatabaseVersion = dbInfo.Version.ToString();
                AppDataCellViewModel.ShowDatabaseInfo = true;
            }

            // Raised again after the fields are filled, because the setter above already notified
            // when the still-empty cell was assigned.
            RaisePropertyChanged(() => AppDataCellViewModel);

            return Task.CompletedTask;
        }

        protected override Task LoadPageData(Func<Task> complete)
        {
            // Falls back to the default id when no language has been stored yet.
            var languageId = Preferences.Get(AppConstants.SelectedLanguageKey, AppConstants.DefaultLanguageId);
            // Only rows whose ParentId equals the stored id are loaded. With id 2, rows with
            // ParentId 2 are listed, and the selected row must also have Id 2, so the current
            // language's own row needs ParentId equal to its Id.
            Func<LanguageOption, bool> predicate = (x) =>
            {
                return x.ParentId == languageId;
            };
            var languages = DatabaseService.GetRecordsWithCondition(predicate);
            Languages = languages.OrderBy(x => x.Key).ToList();
            // If no row matches, FirstOrDefault gives null and the setter ignores it, so the
            // stored id stays as it was.
            SelectedLanguage = languages.Where(x =>  x.Id == languageId).FirstOrDefault();
            RaisePropertyChanged(() => Languages);

            var bibleVersionId = Preferences.Get(AppConstants.SelectedBibleVersionKey, AppConstants.DefaultBibleVersionId);
            // Bible versions are not filtered, so every stored version is listed.
            var bibles = DatabaseService.GetRecords<BibleVersionOption>();
            Bibles = bibles.OrderBy(x => x.Key).ToList();
            SelectedBible = bibles.Where(x => x.Id == bibleVersionId).FirstOrDefault();
            RaisePropertyChanged(() => Bibles);

            // Hands complete to the base implementation once both lists and selections are in
            // place.
            return base.LoadPageData(complete);
        }

        #endregion

        #region Properties

        public AppDataCellViewModel AppDataCellViewModel
        {
            get
            {
                return _appDataCellViewModel;
            }
            set
            {
                if (Equals(_appDataCellViewModel, value))
                {
                    return;
                }
                _appDataCellViewModel = value;
                OnPropertyChanged();
            }
        }

        public List<LanguageOption> Languages
        {
            get
            {
                return _languages;
            }
            set
            {
                if (Equals(Languages, value))
                {
                    return;
                }
                _languages = value;
                OnPropertyChanged();
            }
        }

        public LanguageOption SelectedLanguage
        {
            get
            {
                return _selectedLanguage;
            }
            set
            {
                if (Equals(_selectedLanguage, value))
                {
                    return;
                }

                // Clearing a picker keeps the previous selection and the stored id unchanged.
                if (value == null)
                {
                    return;
                }

                _selectedLanguage = value;
                OnPropertyChanged();
                // Stored at once, so the next LoadPageData reads this id back and preselects the
                // same language.
                Preferences.Set(AppConstants.SelectedLanguageKey, value.Id);
                RaisePropertyChanged(() => SelectedLanguage);
            }
        }

        public List<BibleVersionOption> Bibles
        {
            get
            {
                return _bibles;
            }
            set
            {
                if (Equals(Bibles, value))
                {
                    return;
                }
                _bibles = value;
                OnPropertyChanged();
            }
        }

        public BibleVersionOption SelectedBible
        {
            get
            {
                return _selectedBible;
            }
            set
            {
                if (Equals(_selectedBible, value))
                {
                    return;
                }

                if (value == null)
                {
                    return;
                }

                _selectedBible = value;
                OnPropertyChanged();
                // Same as for the language: the next LoadPageData reads this id back and
                // preselects it.
                Preferences.Set(AppConstants.SelectedBibleVersionKey, value.Id);
                RaisePropertyChanged(() => SelectedBible);
            }
        }

        #endregion
    }
}
