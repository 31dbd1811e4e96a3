using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Examples
{
    /// <summary>
    /// The web pages of the stand-in controllers (stubs/ScanPack), served on this machine at each
    /// controller's address from SPK_STUB_CONTROLLERS (port 80): /cgi-bin/rpm.sh lists the RPMs the
    /// controller took in (SPK_STUB_DIR/&lt;name&gt;/rpms), /IsEmulator answers Yes for a controller whose
    /// version list names an emulator.
    /// </summary>
    internal static class ControllerWebPages
    {
        public static void Start()
        {
            var controllers = (Environment.GetEnvironmentVariable("SPK_STUB_CONTROLLERS") ?? string.Empty)
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('=')).ToList();
            var listener = new HttpListener();
            foreach (var address in controllers.Select(x => x.Length > 1 ? x[1] : "127.0.0.1").Distinct())
            {
                listener.Prefixes.Add("http://" + address + ":80/");
            }
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    var name = controllers.FirstOrDefault(x => (x.Length > 1 ? x[1] : "127.0.0.1") == context.Request.LocalEndPoint.Address.ToString())?[0];
                    var folder = Path.Combine(Environment.GetEnvironmentVariable("SPK_STUB_DIR") ?? "/tmp/ScanPackStub", name ?? string.Empty);
                    string page = null;
                    if (context.Request.Url.AbsolutePath == "/cgi-bin/rpm.sh")
                    {
                        page = (File.Exists(Path.Combine(folder, "rpms")) ? File.ReadAllText(Path.Combine(folder, "rpms")) : string.Empty) + "Done.\n";
                    }
                    else if (context.Request.Url.AbsolutePath == "/IsEmulator")
                    {
                        var versions = Path.Combine(folder, "versions");
                        page = File.Exists(versions) && File.ReadAllText(versions).Contains("is really an emulator") ? "Yes.\n" : "No.\n";
                    }
                    context.Response.StatusCode = page == null ? 404 : 200;
                    var bytes = Encoding.UTF8.GetBytes(page ?? string.Empty);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }
    }
}
