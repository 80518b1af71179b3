/*
 * Renders an on/off state on an inner Button. The four bool properties are set from outside, and
 * each change redraws the button through OnStateChanged and UpdateButton, while a click only runs
 * Command. While Processing is true, clicks are ignored and the button is disabled, so a second
 * command run cannot start before the first ends.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElbeVia.Commons.Controls
{
    /// <summary>
    /// An on/off switch. A click only executes Command with this control as parameter; the view
    /// model decides whether IsChecked changes.
    /// </summary>
    public class ToggleButtonUserControl : UserControl
    {
        /// <summary>
        /// Binds two-way by default, so a binding on IsChecked writes back to its source without
        /// Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(ToggleButtonUserControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnStateChanged));

        public static readonly DependencyProperty PreferredValueProperty =
            DependencyProperty.Register(nameof(PreferredValue), typeof(bool), typeof(ToggleButtonUserControl), new PropertyMetadata(false, OnStateChanged));

        public static readonly DependencyProperty IsUserPreferredValueProperty =
            DependencyProperty.Register(nameof(IsUserPreferredValue), typeof(bool), typeof(ToggleButtonUserControl), new PropertyMetadata(false, OnStateChanged));

        public static readonly DependencyProperty ProcessingProperty =
            DependencyProperty.Register(nameof(Processing), typeof(bool), typeof(ToggleButtonUserControl), new PropertyMetadata(false, OnStateChanged));

        /// <summary>
        /// Unlike the four bool properties, Command has no change callback, so replacing it does
        /// not redraw the button.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(ToggleButtonUserControl));

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        /// <summary>
        /// The value that the program suggests; the switch is marked when it differs from it.
        /// </summary>
        public bool PreferredValue
        {
            get => (bool)GetValue(PreferredValueProperty);
            set => SetValue(PreferredValueProperty, value);
        }

        /// <summary>
        /// Whether the user chose a preference other than the program's default.
        /// </summary>
        public bool IsUserPreferredValue
        {
            get => (bool)GetValue(IsUserPreferredValueProperty);
            set => SetValue(IsUserPreferredValueProperty, value);
        }

        public bool Processing
        {
            get => (bool)GetValue(ProcessingProperty);
            set => SetValue(ProcessingProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        private readonly Button _button = new Button { MinWidth = 48 };

        public ToggleButtonUserControl()
        {
            Content = _button;
            _button.Click += (sender, e) =>
            {
                // Processing is checked here as well as through IsEnabled. CanExecute gets this
                // control as parameter, the same object that Execute receives.
                if (!Processing && Command != null && Command.CanExecute(this))
                {
                    Command.Execute(this);
                }
            };
            // Draws the defaults once (Off, normal weight, normal style, enabled), since the
            // callbacks fire only when a value later changes.
            UpdateButton();
        }

        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ToggleButtonUserControl)d).UpdateButton();
        }

        private void UpdateButton()
        {
            if (Processing)
            {
                // Assigning a plain string replaces the resource reference; the else branch sets
                // the reference again once Processing ends.
                _button.Content = "...";
            }
            else
            {
                // Uses a resource reference rather than a fixed string, so the text follows
                // whichever resource dictionary supplies these keys.
                _button.SetResourceReference(ContentProperty, IsChecked ? "ElbeVia.Switch.On" : "ElbeVia.Switch.Off");
            }
            // For example, IsChecked true with PreferredValue false gives bold; true with true
            // gives normal weight.
            _button.FontWeight = IsChecked != PreferredValue ? FontWeights.Bold : FontWeights.Normal;
            _button.FontStyle = IsUserPreferredValue ? FontStyles.Italic : FontStyles.Normal;
            _button.IsEnabled = !Processing;
        }
    }
}
