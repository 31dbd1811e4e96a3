using System;
using System.Windows.Forms;
using BelneDex;

namespace Examples
{
    /// <summary>
    /// 001 LaserDiscoveryCtrl: a form hosting the control. The controllers are the ScanPack stand-in's
    /// (SPK_STUB_CONTROLLERS, default two on this machine: ctrlA=127.0.0.1,ctrlB=127.0.0.2). Click Lock /
    /// UnLock / a name; the events are written to the console. [seconds]: close the form after that time.
    /// </summary>
    public static class LaserDiscoveryCtrlExample
    {
        public static void Run(string[] args)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SPK_STUB_CONTROLLERS")))
                Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "ctrlA=127.0.0.1,ctrlB=127.0.0.2");

            var form = new Form { Text = "Scan controllers", Width = 600, Height = 300 };
            var ctrl = new LaserDiscoveryCtrl { Dock = DockStyle.Fill, show_status_code = true };
            ctrl.EvrariaScannerLocked += (s, e) => Console.WriteLine("locked {0} (handle {1}, address {2})",
                ((EvrariaScannerLockedEventArgs)e).ScannerName, ((EvrariaScannerLockedEventArgs)e).SyncDomainHandle, ((EvrariaScannerLockedEventArgs)e).ScannerInfo.m_LaserIpaddress);
            ctrl.EvrariaScannerUnLocked += (s, e) => Console.WriteLine("unlocked {0}", ((EvrariaScannerUnLockedEventArgs)e).ScannerName);
            ctrl.EvrariaScannerSelected += (s, e) => Console.WriteLine("selected {0}", ((EvrariaScannerSelectedEventArgs)e).ScannerName);
            ctrl.ScanPackError += (s, e) => Console.WriteLine("ScanPack: {0} 0x{1:X}", ((EvrariaScannerScanPackErrorEventArgs)e).ScannerName, ((EvrariaScannerScanPackErrorEventArgs)e).ScanPackError);
            form.Controls.Add(ctrl);

            if (args.Length > 0)
            {
                var timer = new Timer { Interval = int.Parse(args[0]) * 1000 };
                timer.Tick += (s, e) =>
                {
                    foreach (var c in ctrl.ScannerList)
                        Console.WriteLine("{0}: status word {1}", c.Key, c.Value);
                    form.Close();
                };
                timer.Start();
            }
            Application.Run(form);
        }
    }
}
