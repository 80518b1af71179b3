using AbCommons.ViewModels;
using AntiBrowserSpyLibrary.Setting.Global;

namespace ElbeVia.ViewModel.ViewModels
{
    /// <summary>
    /// Wraps one machine-wide switch such as GRadar or its autostart.
    /// </summary>
    public class GlobalSettingViewModel : BaseViewModel
    {
        private readonly GlobalSetting _globalSetting;
        private bool _value;

        public bool Value
        {
            get => _value;
            private set => SetProperty(ref _value, value);
        }

        public GlobalSettingViewModel(GlobalSetting globalSetting)
        {
            _globalSetting = globalSetting;
            _value = _globalSetting.GetValue();
        }

        /// <summary>
        /// Reads the switch again; a change is raised to the bindings.
        /// </summary>
        public void Refresh()
        {
            Value = _globalSetting.GetValue();
        }

        /// <summary>
        /// Sets the switch to the given value; true when it was set.
        /// </summary>
        public bool Toggle(bool value)
        {
            var result = _globalSetting.SetValue(value);
            Refresh();
            return result;
        }
    }
}
