using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using AbCommons.Helper;
using LottieSharp;

namespace ElbeVia.Commons.Controls
{
    /// <summary>
    /// The loading animation shown over the window while work runs. Like DashboardView, the static
    /// calls act on the instance constructed last.
    /// </summary>
    public class ProgressOverlay : UserControl
    {
        private static ProgressOverlay _instance;
        private readonly LottieAnimationView _animationView = new LottieAnimationView();

        public ProgressOverlay()
        {
            Content = _animationView;
            _instance = this;
        }

        public static void StartAnimation()
        {
            if (_instance == null) return;
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                _instance._animationView.FileName = Path.Combine(ApplicationPathHelper.GetApplicationPath(), "Assets", "Animations", "material_wave_loading.json");
                _instance._animationView.PlayAnimation();
            }));
        }

        public static void StopAnimation()
        {
            if (_instance == null) return;
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                _instance._animationView.CancelAnimation();
            }));
        }
    }
}
