/*
 * Describes a font as family, size and style, with change notifications. The parameterless
 * constructor gives generic serif at 10 points in regular style.
 */
using System.Drawing;

namespace FirmwareUpdateUtilities.ViewModels
{
  public class ViewModelFontProperties : ViewModelBase
  {
    public ViewModelFontProperties(FontFamily fontFamily, float fontSize, FontStyle fontStyle)
    {
      // These assignments go through the setters, which raise PropertyChanged; a new instance has
      // no handlers yet, so nothing is sent and no control needs to exist.
      this.FontFamily = fontFamily;
      this.FontSize = fontSize;
      this.FontStyle = fontStyle;
    }

    public ViewModelFontProperties(FontFamily fontFamily, float fontSize)
      :this(fontFamily, fontSize, FontStyle.Regular)
    {

    }

    public ViewModelFontProperties():this(FontFamily.GenericSerif, 10)
    {

    }

    FontFamily fontFamily;
    public FontFamily FontFamily
    {
      get { return fontFamily; }
      set
      {
        if (this.fontFamily != value)
        {
          this.fontFamily = value;
          OnPropertyChanged();
        }
      }
    }

    float fontSize;
    public float FontSize
    {
      get { return fontSize; }
      set
      {
        if (this.fontSize != value)
        {
          this.fontSize = value;
          OnPropertyChanged();
        }
      }
    }

    FontStyle fontStyle;
    public FontStyle FontStyle
    {
      get { return fontStyle; }
      set
      {
        if (this.fontStyle != value)
        {
          this.fontStyle = value;
          OnPropertyChanged();
        }
      }
    }

  }
}
