using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using WeldingJobStore;
using Xunit;

namespace Tests.WeldingJobStoreTests
{
    public class JobStoreTests
    {
        private static JobStore NewJob(out Guid a, out Guid b)
        {
            var store = new JobStore();
            Assert.True(store.CreateNewJob("Job"));
            bool ok = false;
            a = store.AddNewGroup("A", "Seam", new byte[] { 1 }, ref ok);
            b = store.AddNewGroup("B", "Seam", new byte[] { 2 }, ref ok);
            store.AddNewWeld("W1", a, "Line", new byte[] { 10 }, ref ok);
            store.AddNewWeld("W2", a, "Circle", new byte[] { 11 }, ref ok);
            store.AddNewWeld("X1", b, "Line", new byte[] { 12 }, ref ok);
            return store;
        }

        // The moves reorder the table's rows (what is saved); Select keeps the order rows were made in.
        private static Guid[] WeldOrder(JobStore store)
        {
            return store.GetDataSet.WeldsTable.Rows.Cast<DataRow>().Select(r => (Guid)r["weldid"]).ToArray();
        }

        [Fact]
        public void SavesAndLoadsAJobWithItsCounts()
        {
            var store = NewJob(out Guid a, out Guid b);
            store.SetScannerDefaults(1, 100.0);
            store.SetScannerDefaults(2, 250.0);
            store.SetRotaryRadius(12.5);
            store.SetScannerGraphicColor(Color.Red);
            store.SetCamera(new byte[] { 7, 8 });
            string path = Path.GetTempFileName();
            try
            {
                Assert.True(store.SerializeWeldingJobStore(path));
                var loaded = new JobStore();
                Assert.True(loaded.DeserializeWeldingJobStore(path));
                Assert.Equal("Job", loaded.GetJobName());
                Assert.Equal(2, loaded.GetJobNumberOfGroups());
                Assert.Equal(3, loaded.GetJobNumberOfWelds());
                Assert.Equal(new[] { "W1", "W2" }, loaded.GetWeldNames(a));
                Assert.Equal(new byte[] { 2 }, loaded.GetGroupData("B"));
                Assert.Equal(12.5, loaded.GetRotaryRadius());
                Assert.Equal(Color.Red.ToArgb(), loaded.GetScannerGraphicColor().ToArgb());
                Assert.Equal(new byte[] { 7, 8 }, loaded.GetCamera());
                Assert.Null(loaded.GetSignalMonitor());
                Assert.Equal(double.MinValue, loaded.GetOtfTrajectoryOffset());
                var scanner = Assert.Single(loaded.GetDataSet.ScannerTable.Select());
                Assert.Equal(2, scanner["fovtype"]);
                Assert.Equal(250.0, scanner["fovwidth"]);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void MissingOrBadFileThrowsAndKeepsTheJob()
        {
            var store = NewJob(out _, out _);
            string path = Path.GetTempFileName();
            try
            {
                Assert.Throws<FileNotFoundException>(() => store.DeserializeWeldingJobStore(path + ".none"));
                File.WriteAllText(path, "not xml");
                Assert.Throws<XmlException>(() => store.DeserializeWeldingJobStore(path));
                Assert.Equal("Job", store.GetJobName());
                Assert.Equal(2, store.GetGroupsCount());
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void NewJobReplacesTheOldOne()
        {
            var store = NewJob(out _, out _);
            Guid first = store.GetJobId();
            Assert.True(store.CreateNewJob("Next"));
            Assert.NotEqual(first, store.GetJobId());
            Assert.Equal(0, store.GetGroupsCount());
            Assert.Equal("", store.GetJobNote());
            Assert.Equal(-1, store.GetRotaryWidth());
            Assert.False(store.SetJobName(""));
            Assert.True(store.SetJobName("Renamed"));
            Assert.Equal("Renamed", store.GetJobName());
        }

        [Fact]
        public void GroupsAreNamedUniquelyRenamedAndDeleted()
        {
            var store = NewJob(out Guid a, out Guid b);
            bool ok = true;
            Assert.Equal(a, store.AddNewGroup("A", "Seam", null, ref ok));
            Assert.False(ok);
            Assert.Equal(2, store.GetGroupsCount());
            Assert.True(store.SetGroupName(b, "O'Brien"));
            Assert.Equal(b, store.GetGroupId("O'Brien"));
            Assert.True(store.SetGroupData(b, new byte[] { 9 }));
            Assert.Equal(new byte[] { 9 }, store.GetGroupData("O'Brien"));
            Assert.False(store.SetGroupData(Guid.NewGuid(), new byte[] { 9 }));
            store.DeleteGroup(a);
            Assert.Equal(new[] { "O'Brien" }, store.GetGroupNames(store.GetJobId()));
            Assert.Equal(Guid.Empty, store.GetGroupId("A"));
        }

        [Fact]
        public void GroupsMoveAboveAndBelowWithTheirWelds()
        {
            var store = NewJob(out Guid a, out Guid b);
            bool ok = false;
            Guid c = store.AddNewGroup("C", "Seam", null, ref ok);
            store.InsertGroupAbove(c, a);
            Assert.Equal(new[] { "C", "A", "B" }, store.GetGroupNames(Guid.Empty));
            store.InsertGroupBelow(c, b);
            Assert.Equal(new[] { "A", "B", "C" }, store.GetGroupNames(Guid.Empty));
            store.InsertGroupBelow(a, b);
            Assert.Equal(new[] { "B", "A", "C" }, store.GetGroupNames(Guid.Empty));
            Assert.Equal(new[] { "W1", "W2" }, store.GetWeldNames(a));
            Assert.Throws<Exception>(() => store.InsertGroupAbove(Guid.NewGuid(), a));
        }

        [Fact]
        public void WeldsAreFoundRenamedTypedMovedAndDeleted()
        {
            var store = NewJob(out Guid a, out Guid b);
            var welds = store.GetWeldIds(a);
            Guid x1 = store.GetWeldIdsInGroup(b)[0];
            Assert.Equal(x1, store.GetLastRow());
            Assert.Equal(2, store.GetWeldFigureCount(a, "W"));
            Assert.Equal(0, store.GetWeldFigureCount(a, "W%"));
            Assert.True(store.IsWeldIdPresentInGroup(a, "W2"));
            Assert.False(store.IsWeldIdPresentInGroup(b, "W2"));

            Assert.True(store.SetWeldName(welds[0], "W9"));
            Assert.Equal("W9", store.GetWeldNameById(welds[0]));
            Assert.True(store.SetWeldType(welds[0], "Spot"));
            Assert.True(store.SetWeldObject(welds[0], new byte[] { 5 }));
            byte[] obj = null;
            string type = null;
            store.GetWeldObjectAndType(welds[0], ref obj, ref type);
            Assert.Equal(new byte[] { 5 }, obj);
            Assert.Equal("Spot", type);
            Assert.Equal("Unknown", store.GetWeldType(Guid.NewGuid()));
            Assert.Null(store.GetWeldObject(Guid.NewGuid()));

            store.InsertWeldAbove(x1, welds[0]);
            Assert.Equal(new[] { x1, welds[0], welds[1] }, WeldOrder(store));
            Assert.Contains(x1, store.GetWeldIds(a));
            store.InsertWeldBelow(welds[0], welds[1]);
            Assert.Equal(new[] { x1, welds[1], welds[0] }, WeldOrder(store));
            store.UpdateGroupId(x1, b);
            Assert.Equal(new[] { x1 }, store.GetWeldIds(b));
            store.DeleteWeld(x1);
            int groups = 0, n = 0;
            store.GetNumbers(ref groups, ref n);
            Assert.Equal(2, groups);
            Assert.Equal(2, n);
        }
    }
}
