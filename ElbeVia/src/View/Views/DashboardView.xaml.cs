/*
 * Keeps two scroll viewers creeping downward on a 100 ms DispatcherTimer and jumping back to the
 * top, and starts or stops a radar Lottie animation through static methods. The constructor stores
 * the newest instance in a static field, so the static calls act on that view and do nothing until
 * one is built outside the designer. GRadarAnimationRunning records the last start or stop
 * request.
 */
using ElbeVia.Commons.Controls;
using LottieSharp;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for DashboardView.xaml
    /// </summary>
    public partial class DashboardView : UserControl
    {
        /// <summary>
        /// Each view built outside design mode replaces the previous one as the target of the
        /// static animation calls.
        /// </summary>
        private static DashboardView _instance;
        private readonly string _path;

        /// <summary>
        /// Requested scroll positions, kept apart from VerticalOffset; each grows by _offsetStep
        /// per tick, so a scrolling list moves 2 units every 100 ms.
        /// </summary>
        private double _settingOffset, _cleaningOffset;
        private const double _offsetStep = 2d;

        public static Boolean GRadarAnimationRunning { get; set; }

        public DashboardView()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            _instance = this;
            // CodeBase is a file URI whose Path is still escaped, so UnescapeDataString turns
            // sequences such as %20 back into spaces.
            var uriBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            var executingAssemblyPath = Uri.UnescapeDataString(uriBuilder.Path);
            _path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(executingAssemblyPath), @"Assets\Animations\radar.json");
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(100);
            timer.Tick += (sender, e) =>
            {
                if (SettingScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                {
                    // Requests past the end are clamped to ScrollableHeight, so the equality
                    // branch resets on a later tick; with ScrollableHeight 5, requests go 2, 4, 6
                    // (shown as 5), then back to top.
                    if (SettingScrollViewer.VerticalOffset < SettingScrollViewer.ScrollableHeight)
                    {
                        _settingOffset += _offsetStep;
                        SettingScrollViewer.ScrollToVerticalOffset(_settingOffset);
                    }
                    else if (SettingScrollViewer.VerticalOffset == SettingScrollViewer.ScrollableHeight)
                    {
                        _settingOffset = 0;
                        SettingScrollViewer.ScrollToTop();
                    }
                }
                if (CleaningScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                {
                    if (CleaningScrollViewer.VerticalOffset < CleaningScrollViewer.ScrollableHeight)
                    {
                        _cleaningOffset += _offsetStep;
                        CleaningScrollViewer.ScrollToVerticalOffset(_cleaningOffset);
                    }
                    else if (CleaningScrollViewer.VerticalOffset == CleaningScrollViewer.ScrollableHeight)
                    {
                        _cleaningOffset = 0;
                        CleaningScrollViewer.ScrollToTop();
                    }
                }
            };
            timer.Start();
        }

        public static void StartAnimation()
        {
            if (_instance == null) return;
            // BeginInvoke queues this on the UI thread and returns at once, so the flag below
            // changes before the animation does.
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                _instance.LottieAnimationView.FileName = _instance._path;
                _instance.LottieAnimationView.PlayAnimation();
            }));
            GRadarAnimationRunning = true;
        }

        public static void StopAnimation()
        {
            if (_instance == null) return;
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                _instance.LottieAnimationView.CancelAnimation();
            }));
            GRadarAnimationRunning = false;
        }
    }
}
