/*
 * Builds the dialog entirely in code: the question, an answer box prefilled with defaultAnswer,
 * and right-aligned OK and Cancel buttons, stacked in one panel that sizes the window. OK sets
 * DialogResult to true, which closes the window and makes ShowDialog return true. Answer reads the
 * box directly, so it is still readable after the dialog has closed.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Util
{
    /// <summary>
    /// Asks a question and takes a typed answer: ShowDialog is true when the user presses OK,
    /// and Answer holds the text.
    /// </summary>
    public class InputDialogOkOrCancel : Window
    {
        private readonly TextBox answerBox = new TextBox { Margin = new Thickness(0, 5, 0, 5), MinWidth = 300 };

        public InputDialogOkOrCancel(string question, string defaultAnswer)
        {
            Title = SchedulerResource.C_Confirmation;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;

            Button ok = new Button { Content = SchedulerResource.C_Ok, IsDefault = true, MinWidth = 70, Margin = new Thickness(0, 0, 5, 0) };
            // Only OK needs a handler. IsCancel lets Cancel or Escape close the window with false,
            // and IsDefault makes Enter press OK.
            ok.Click += (s, e) => DialogResult = true;
            Button cancel = new Button { Content = SchedulerResource.C_Cancel, IsCancel = true, MinWidth = 70 };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            answerBox.Text = defaultAnswer;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = question, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(answerBox);
            panel.Children.Add(buttons);
            Content = panel;
            // Focus waits for Loaded because the box can't take keyboard focus before the window
            // is shown.
            Loaded += (s, e) => answerBox.Focus();
        }

        public string Answer
        {
            get { return answerBox.Text; }
        }
    }
}
