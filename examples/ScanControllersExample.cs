using System.Windows.Forms;

namespace Examples
{
    /// <summary>
    /// 024 ThreeDScanning: the ScanControllers list of the stand-in controllers (SPK_STUB_CONTROLLERS):
    /// lock/unlock from the grid, info (with the job commands in its property grid), context menu.
    /// </summary>
    public static class ScanControllersExample
    {
        public static void Run(string[] args)
        {
            Application.Run(new ControllerHostForm("Scan controllers (024)"));
        }
    }
}
