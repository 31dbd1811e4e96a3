/*
 * Produces a colour between a start colour and an end colour for a given fraction; the progress
 * bar uses it for its brushes. The colour setters cache each ARGB channel. Interpolate then blends
 * each channel separately, after passing the fraction through a pluggable shaping function that is
 * linear unless another one is given.
 */
using System.Drawing;

namespace FirmwareUpdateUtilities.ViewModels
{
  public class ViewModelColorGradient : ViewModelBase
  {
    Color colorStarting;
    public Color ColorStarting
    {
      get { return colorStarting; }
      set
      {
        if( this.colorStarting != value )
        {
          this.colorStarting = value;
          this.colorStartingChannel_A = this.colorStarting.A;
          this.colorStartingChannel_R = this.colorStarting.R;
          this.colorStartingChannel_G = this.colorStarting.G;
          this.colorStartingChannel_B = this.colorStarting.B;
          OnPropertyChanged();
        }
      }
    }

    Color colorEnding;
    public Color ColorEnding
    {
      get { return colorEnding; }
      set
      {
        if (this.colorEnding != value)
        {
          this.colorEnding = value;
          this.colorEndingChannel_A = this.colorEnding.A;
          this.colorEndingChannel_R = this.colorEnding.R;
          this.colorEndingChannel_G = this.colorEnding.G;
          this.colorEndingChannel_B = this.colorEnding.B;
          OnPropertyChanged();
        }
      }
    }

    byte colorEndingChannel_A;
    byte colorEndingChannel_R;
    byte colorEndingChannel_G;
    byte colorEndingChannel_B;

    byte colorStartingChannel_A;
    byte colorStartingChannel_R;
    byte colorStartingChannel_G;
    byte colorStartingChannel_B;

    ViewModelColorGradientShapingFunction shapingFunction;

    private Color Invert(Color color, bool invert)
    {
      Color retColor = color;

      // Inversion flips red, green and blue but keeps alpha, so (255, 10, 200, 0) becomes (255,
      // 245, 55, 255).
      if(invert)
        retColor = Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);

      return retColor;
    }
    public ViewModelColorGradient() : this(Color.Black, Color.Black, new ViewModelColorGradientShapingFunctionLinear(), false)
    {
    }
    public ViewModelColorGradient(Color colorStarting, Color colorEnding, ViewModelColorGradientShapingFunction shapingFunction = null, bool invert = false)
    {
      this.ColorStarting = Invert(colorStarting, invert);
      this.ColorEnding = Invert(colorEnding, invert);
      // A null shaping function falls back to the linear one, the same as in the parameterless
      // constructor.
      this.shapingFunction = shapingFunction != null ? shapingFunction : new ViewModelColorGradientShapingFunctionLinear();
    }

    int ChannelInterpolate(double ratio, byte channelStarting, byte channelEnding)
    {
      int delta = (int)channelEnding - (int)channelStarting;
      // Adding 0.5 before the int cast rounds halves up for non-negative results: with start 0,
      // end 255 and a linear ratio of 0.5, the result is 0.5 + 127.5 = 128.
      return (int)(0.5 + (int)channelStarting + this.shapingFunction.Shape(ratio) * delta);
    }

    public Color Interpolate(int numerator, int denomenator)
    {
      // Callers must keep numerator between 0 and a positive denominator; a ratio outside 0..1 can
      // give a channel outside 0..255, which Color.FromArgb rejects with an ArgumentException.
      double ratio = (double)numerator / (double)denomenator;
      int channel_A = ChannelInterpolate(ratio, this.colorStartingChannel_A, this.colorEndingChannel_A);
      int channel_R = ChannelInterpolate(ratio, this.colorStartingChannel_R, this.colorEndingChannel_R);
      int channel_G = ChannelInterpolate(ratio, this.colorStartingChannel_G, this.colorEndingChannel_G);
      int channel_B = ChannelInterpolate(ratio, this.colorStartingChannel_B, this.colorEndingChannel_B);

      return Color.FromArgb(channel_A, channel_R, channel_G, channel_B);
    }

  }
}
