// Stand-in for the maker's application base library (AbDefault): the base of a settings page,
// which saves the settings object that it is given.
using System.Collections.Generic;
using AbCommons.Models;
using AbCommons.ViewModels;
using AbLanguage;
using AbLog.Commons.Interfaces;

namespace AbDefault.ViewModel.ViewModels.Settings
{
    public class SettingsViewModelBase : BaseViewModel
    {
        private readonly BaseSettings _settings;
        private readonly IAbLog _log;

        /// <summary>
        /// Files that are handed over together with the log files.
        /// </summary>
        public List<string> AdditionalLogFiles { get; } = new List<string>();

        public SettingsViewModelBase(AppInformation appInformation, BaseSettings settings, IAbLog log, Language language, string userEmail)
        {
            _settings = settings;
            _log = log;
        }

        public void SaveSettings()
        {
            _settings.Save();
            _log?.Debug("Settings saved");
        }
    }
}
