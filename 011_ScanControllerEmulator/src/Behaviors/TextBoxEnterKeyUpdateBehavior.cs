/*
 * Attaches to a TextBox and, when Return is pressed, moves keyboard focus to the next control in
 * tab order. With the default focus-lost update of a TextBox.Text binding, leaving the box pushes
 * the typed value to its source. Other keys pass through untouched, and the key event is not
 * marked handled.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ScanControllerEmulator.Behaviors
{
    public class TextBoxEnterKeyUpdateBehavior : Microsoft.Xaml.Behaviors.Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                base.OnAttached();
                AssociatedObject.KeyDown += AssociatedObject_KeyDown;
            }
        }
        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.KeyDown -= AssociatedObject_KeyDown;
                base.OnDetaching();
            }
        }
        private void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                if (e.Key == Key.Return)
                {
                    textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
    }
}
