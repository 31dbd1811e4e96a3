using System.Drawing;
using System.Windows.Forms;
using FirmwareUpdateUtilities.ViewModels;

namespace FirmwareUpdateUtilities.Controls
{
  /// <summary>
  /// A progress bar that paints itself with the brushes, font and text of the ViewModelProgressBar
  /// current in its BindingSource.
  /// </summary>
  public class ProgressBarWithText : ProgressBar
  {
    public ProgressBarWithText()
    {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }

    public BindingSource BindingSource { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
      var viewModel = BindingSource?.Current as ViewModelProgressBar;
      Rectangle bounds = ClientRectangle;
      ControlPaint.DrawBorder3D(e.Graphics, bounds, Border3DStyle.Sunken);
      int range = Maximum - Minimum;
      int width = range > 0 ? (int)((long)(bounds.Width - 2) * (Value - Minimum) / range) : 0;
      e.Graphics.FillRectangle(viewModel?.BrushDisplay ?? Brushes.Green, 1, 1, width, bounds.Height - 2);
      if (!string.IsNullOrEmpty(viewModel?.Text))
      {
        Font font = viewModel.Font ?? Font;
        SizeF size = e.Graphics.MeasureString(viewModel.Text, font);
        e.Graphics.DrawString(viewModel.Text, font, viewModel.BrushText ?? Brushes.Black, (bounds.Width - size.Width) / 2, (bounds.Height - size.Height) / 2);
      }
    }
  }
}
