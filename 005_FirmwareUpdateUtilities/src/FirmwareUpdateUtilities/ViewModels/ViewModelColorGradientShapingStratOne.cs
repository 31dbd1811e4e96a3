/*
 * Shaping functions turn a 0..1 fraction into the blend weight a colour gradient uses: linear
 * passes the fraction through, while threshold jumps from the start colour straight to the end
 * colour.
 */
namespace FirmwareUpdateUtilities.ViewModels
{
  public class ViewModelColorGradientShapingFunctionThreshold : ViewModelColorGradientShapingFunction
  {
    double threshold;
    public ViewModelColorGradientShapingFunctionThreshold(double threshold = 0.5)
    {
      this.threshold = threshold;
    }
    public override double Shape(double ratio)
    {
      // With the default of 0.5, a ratio of 0.49 gives 0 and a ratio of 0.5 gives 1.
      return ratio >= this.threshold? 1.0 : 0;
    }
  }

  public class ViewModelColorGradientShapingFunctionLinear : ViewModelColorGradientShapingFunction
  {
    public override double Shape(double ratio)
    {
      return ratio;
    }
  }
  public abstract class ViewModelColorGradientShapingFunction : ViewModelBase
  {
    public abstract double Shape(double ratio);
  }
}
