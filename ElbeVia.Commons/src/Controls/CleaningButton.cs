/*
 * Drops clicks while Processing is true and shows the wait cursor meanwhile; skipping base.OnClick
 * means neither Click nor Command fires.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElbeVia.Commons.Controls
{
    /// <summary>
    /// A button that starts a cleaning and shows itself busy while Processing is set.
    /// </summary>
    public class CleaningButton : Button
    {
        /// <summary>
        /// The callback sets Wait on true and null on false, which leaves the cursor to the parent.
        /// </summary>
        public static readonly DependencyProperty ProcessingProperty =
            DependencyProperty.Register(nameof(Processing), typeof(bool), typeof(CleaningButton),
                new PropertyMetadata(false, (d, e) => ((CleaningButton)d).Cursor = (bool)e.NewValue ? Cursors.Wait : null));

        public bool Processing
        {
            get => (bool)GetValue(ProcessingProperty);
            set => SetValue(ProcessingProperty, value);
        }

        protected override void OnClick()
        {
            // A dropped click is not queued, so it does not fire later once Processing turns
            // false.
            if (!Processing)
            {
                base.OnClick();
            }
        }
    }
}
