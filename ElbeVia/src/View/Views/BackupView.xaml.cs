/*
 * User control that plays a loading animation read from a Lottie JSON file beside the executing
 * assembly. The constructor builds the file path and stores the control in a static field. The
 * static StartAnimation and StopAnimation then drive the most recently built instance from any
 * thread by queueing the work on the UI dispatcher.
 */
using ElbeVia.ViewModel;
using ElbeVia.ViewModel.ViewModels;
using LottieSharp;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for BackupView.xaml
    /// </summary>
    public partial class BackupView : UserControl
    {
        /// <summary>
        /// This holds the last constructed instance, and a later construction replaces it. While it
        /// is null, in design mode or before any construction, both static methods return without
        /// doing anything.
        /// </summary>
        private static BackupView _instance;
        private readonly string _path;
        public BackupView()
        {
            InitializeComponent();

            // In the designer the path setup and registration are skipped, so _path stays null and
            // _instance is not set.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // CodeBase is a file URI. UriBuilder.Path followed by unescaping turns it into a local
            // path; for example, %20 becomes a space.
            var uriBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            var localPath = Uri.UnescapeDataString(uriBuilder.Path);

            _path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(localPath), @"Assets\Animations\material_wave_loading.json");

            _instance = this;
        }

        public static void StartAnimation()
        {
            if (_instance is null)
            {
                return;
            }

            // BeginInvoke queues the work on the UI thread and returns at once. The file name is
            // assigned on every start, before playing.
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                _instance.LottieAnimationView.FileName = _instance._path;
                _instance.LottieAnimationView.PlayAnimation();
            }));
        }

        public static void StopAnimation()
        {
            if (_instance is null)
            {
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                _instance.LottieAnimationView.CancelAnimation();
            }));
        }
    }
}
