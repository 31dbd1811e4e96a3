using System;
using System.IO;
using System.Windows.Forms;

namespace Examples
{
    /// <summary>
    /// 024 ThreeDScanning: the ScanControllers list of the stand-in controllers (SPK_STUB_CONTROLLERS,
    /// announced by mDNS with their web pages): lock/unlock from the grid, info (with the job commands
    /// in its property grid), context menu. Controllers named as arguments are other PCs' emulators
    /// (their version list says so): the list hides them once their /IsEmulator page is read.
    /// </summary>
    public static class ScanControllersExample
    {
        public static void Run(string[] args)
        {
            var stub = Environment.GetEnvironmentVariable("SPK_STUB_DIR") ?? "/tmp/ScanPackStub";
            foreach (var emulator in args)
            {
                Directory.CreateDirectory(Path.Combine(stub, emulator));
                File.WriteAllText(Path.Combine(stub, emulator, "versions"), "Scan controller emulator: this controller is really an emulator||1.0.0|\n");
            }
            ControllerWebPages.Start();
            Application.Run(new ControllerHostForm("Scan controllers (024)"));
        }
    }
}
