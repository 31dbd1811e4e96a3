/*
 * Drives a progress bar through bindable properties. A caller builds the view model once with its
 * range, texts and gradients, then calls Update repeatedly as work advances. Each call turns a
 * completed/total pair into a value between Minimum and Maximum, recolours the text and bar
 * brushes from their gradients, and sets the progress text or the final text. Each setter raises
 * PropertyChanged only on a real change, and ViewModelBase delivers that event on the UI thread.
 */
using FirmwareUpdateUtilities.Extensions;
using System;
using System.Drawing;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Windows.Forms;

using Timer = System.Threading.Timer;

namespace FirmwareUpdateUtilities.ViewModels
{
  public class ViewModelProgressBar : ViewModelBase
  {
    bool isVisible;
    int currentValue;
    int minimum;
    int maximum;
    int step;
    ProgressBarStyle style;
    string text;
    string textFinal;
    string formatTextProgress;
    Func<ViewModelProgressBar, string> argumentFormatter;
    bool makeInvisibleAtFinished;
    bool disableAnimation;
    ViewModelFontProperties fontProperties;

    Font font;
    ViewModelColorGradient colorText;
    Brush brushText;

    ViewModelColorGradient colorDisplay;
    Brush brushDisplay;

    public ViewModelProgressBar(
      int maximum = 100, 
      int step = 10, 
      int minimum = 0, 
      int currentValue = 0, 
      ProgressBarStyle style = ProgressBarStyle.Blocks, 
      ViewModelFontProperties fontProperties = null,
      string textFinal = null,
      string textInitial = null,
      string formatTextProgress = null,
      Func<ViewModelProgressBar, string> argumentFormatter = null,
      ViewModelColorGradient colorText = null,
      ViewModelColorGradient colorDisplay = null,
      bool makeInvisibleAtFinished = false,
      bool disableAnimation = true)
    {
      this.minimum = minimum;
      this.maximum = maximum;
      this.step = step;
      this.currentValue = currentValue;
      this.style = style;

      // Null texts become empty strings, so later checks treat a missing final text the same as an
      // empty one.
      this.textFinal = InitializeText(textFinal);
      this.text = InitializeText(textInitial);
      this.makeInvisibleAtFinished = makeInvisibleAtFinished;
      this.formatTextProgress = formatTextProgress;
      this.argumentFormatter = argumentFormatter;
      this.disableAnimation = disableAnimation;
      // When no font properties are given, generic serif at 10 points is used to build Font.
      if (null == fontProperties)
      {
        fontProperties = new ViewModelFontProperties();
      }
      this.fontProperties = fontProperties;

      this.colorText = colorText != null ? colorText : new ViewModelColorGradient(Color.White, Color.White);
      // The text brush starts at the gradient's start colour, using a ratio of 0/1; BrushDisplay
      // stays null until the first accepted Update.
      this.brushText = new SolidBrush(this.colorText.Interpolate(0, 1));

      this.colorDisplay = colorDisplay != null ? colorDisplay : new ViewModelColorGradient();
      this.font = new Font(fontProperties.FontFamily, fontProperties.FontSize, fontProperties.FontStyle);

      isVisible = true;
    }

    string InitializeText(string text)
    {
      return text != null ? text : string.Empty;
    }
    public void Update( int numerator, int denomenator )
    {
      // Calls with an empty or inverted range, a total of zero or less, or a negative count change
      // nothing.
      if (this.maximum > this.minimum && denomenator > 0 && numerator >= 0)
      {
        int range = this.maximum - this.minimum;

        // Clamping keeps the ratio at most 1, so the value never passes Maximum and each gradient
        // stops at its end colour.
        if (numerator > denomenator)
          numerator = denomenator;

        // This rounds half up: with minimum 0, maximum 100 and 3 of 8 done, 300 / 8 = 37.5, plus
        // 0.5, truncates to 38.
        int value = this.minimum + ((int)(0.5 + (double)(range * numerator) / (double)denomenator));
        // New brushes are created on every accepted call, even when the value does not change.
        this.BrushText = new SolidBrush(this.colorText.Interpolate(numerator, denomenator));
        this.BrushDisplay = new SolidBrush(this.colorDisplay.Interpolate(numerator, denomenator));
        if (value != this.currentValue)
        {
          // CurrentValue is first set one above value, or at Maximum set to Maximum and then one
          // below. This makes the assignment at the end always a real change that notifies, and
          // stepping down at Maximum keeps CurrentValue inside the range.
          if (this.disableAnimation)
          {
            if (this.maximum == value)
            {
              if (!string.IsNullOrEmpty(textFinal))
                this.Text = textFinal;

              this.CurrentValue = value;
              this.CurrentValue = value - 1;
            }
            else
              this.CurrentValue = value + 1;
          }

          // At the top of the range, a final text takes precedence over the progress format and
          // may also hide the bar; without a final text, the progress format is still applied.
          if (this.Maximum == value && !string.IsNullOrEmpty(textFinal))
          {
            this.Text = textFinal;
            if (makeInvisibleAtFinished)
            {
              this.IsVisible = false;
            }

          }
          else if (!string.IsNullOrEmpty(formatTextProgress))
          {
            // The formatter receives this view model, whose CurrentValue still holds the previous
            // or the stepped value here; with format "{0}%", value 38 and no formatter, the text
            // is "38%".
            string arg2 = this.argumentFormatter != null ? this.argumentFormatter(this) : value.ToString();
            this.Text = string.Format(formatTextProgress, arg2);

          }
          this.CurrentValue = value;
        }
      }
    }

    public int Minimum
    {
      get { return minimum; }
      set
      {
        if (this.minimum != value)
        {
          this.minimum = value;
          OnPropertyChanged();
        }
      }
    }

    public int Maximum
    {
      get { return maximum; }
      set
      {
        if (this.maximum != value)
        {
          this.maximum = value;
          OnPropertyChanged();
        }
      }
    }
    public int Step
    {
      get { return step; }
      set
      {
        if (this.step != value)
        {
          this.step = value;
          OnPropertyChanged();
        }
      }
    }
    public ProgressBarStyle Style
    {
      get { return style; }
      set
      {
        if (this.style != value)
        {
          this.style = value;
          OnPropertyChanged();
        }
      }
    }

    public int CurrentValue
    {
      get { return currentValue; }
      set
      {
        if (this.currentValue != value)
        {
          this.currentValue = value;
          OnPropertyChanged();
        }
      }
    }


    public string Text
    {
      get { return text; }
      set
      {
        if (this.text != value)
        {
          this.text = value;
          OnPropertyChanged();
        }
      }
    }

    public bool IsVisible
    {
      get => this.isVisible;
      set
      {
        if (this.isVisible != value)
        {
          this.isVisible = value;
          OnPropertyChanged();
        }
      }
    }

    public ViewModelFontProperties FontProperties
    {
      get { return fontProperties; }
      set
      {
        if (this.fontProperties != value)
        {
          this.fontProperties = value;
          OnPropertyChanged();
        }
      }
    }

    public Font Font
    {
      get { return font; }
      set
      {
        if (this.font != value)
        {
          this.font = value;
          OnPropertyChanged();
        }
      }
    }

    public Brush BrushDisplay
    {
      get { return brushDisplay; }
      set
      {
        if (this.brushDisplay != value)
        {
          this.brushDisplay = value;
          OnPropertyChanged();
        }
      }
    }

    public Brush BrushText
    {
      get { return brushText; }
      set
      {
        if (this.brushText != value)
        {
          this.brushText = value;
          OnPropertyChanged();
        }
      }
    }
  }

}
