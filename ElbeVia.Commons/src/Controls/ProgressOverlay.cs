/*
 * Plays a Lottie loading animation on every overlay currently in the visual tree. Each instance
 * adds itself to a shared static list when loaded and drops itself when unloaded; the static calls
 * post their work to the application dispatcher, so the list is read on the same UI thread where
 * Loaded and Unloaded change it.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using AbCommons.Helper;
using LottieSharp;

namespace ElbeVia.Commons.Controls
{
    /// <summary>
    /// The loading animation shown over the window while work runs. The static calls act on every
    /// overlay that is loaded now.
    /// </summary>
    public class ProgressOverlay : UserControl
    {
        private static readonly List<ProgressOverlay> LoadedOverlays = new List<ProgressOverlay>();
        private readonly LottieAnimationView _animationView = new LottieAnimationView();

        public ProgressOverlay()
        {
            Content = _animationView;
            Loaded += (sender, args) => LoadedOverlays.Add(this);
            Unloaded += (sender, args) => LoadedOverlays.Remove(this);
        }

        public static void StartAnimation()
        {
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                var fileName = Path.Combine(ApplicationPathHelper.GetApplicationPath(), "Assets", "Animations", "material_wave_loading.json");
                // An overlay loaded after this runs is not in the list and stays still until
                // StartAnimation is called again.
                foreach (var overlay in LoadedOverlays)
                {
                    overlay._animationView.FileName = fileName;
                    overlay._animationView.PlayAnimation();
                }
            }));
        }

        public static void StopAnimation()
        {
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                foreach (var overlay in LoadedOverlays)
                {
                    overlay._animationView.CancelAnimation();
                }
            }));
        }
    }
}
