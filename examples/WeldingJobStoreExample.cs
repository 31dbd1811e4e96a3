using System;
using System.IO;
using System.Text;
using WeldingJobStore;

namespace Examples
{
    /// <summary>020 WeldingJobStore: create a job with two groups and three welds, save it to a file, load it again.</summary>
    public static class WeldingJobStoreExample
    {
        public static void Run(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "weldingjob.xml");

            var store = new JobStore();
            Console.WriteLine("create job: {0}", store.CreateNewJob("Bracket"));
            store.SetScannerDefaults(1, 250.0);

            bool ok = false;
            Guid left = store.AddNewGroup("Left", "Seam", Encoding.UTF8.GetBytes("left data"), ref ok);
            Guid right = store.AddNewGroup("Right", "Seam", Encoding.UTF8.GetBytes("right data"), ref ok);
            store.AddNewWeld("L1", left, "Line", new byte[] { 1 }, ref ok);
            store.AddNewWeld("L2", left, "Circle", new byte[] { 2 }, ref ok);
            store.AddNewWeld("R1", right, "Line", new byte[] { 3 }, ref ok);
            Console.WriteLine("save to {0}: {1}", path, store.SerializeWeldingJobStore(path));

            var loaded = new JobStore();
            Console.WriteLine("load: {0}", loaded.DeserializeWeldingJobStore(path));
            Console.WriteLine("job {0}: {1} groups, {2} welds", loaded.GetJobName(), loaded.GetJobNumberOfGroups(), loaded.GetJobNumberOfWelds());
            foreach (Guid groupid in loaded.GetGroupsIds(loaded.GetJobId()))
            {
                string name = loaded.GetGroupName(groupid);
                Console.WriteLine("  group {0} ({1}): {2}", name, Encoding.UTF8.GetString(loaded.GetGroupData(name)), string.Join(", ", loaded.GetWeldNames(groupid)));
            }
        }
    }
}
