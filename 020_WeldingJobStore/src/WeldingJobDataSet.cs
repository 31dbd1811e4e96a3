using System;
using System.Data;

namespace WeldingJobStore
{
    /// <summary>
    /// Typed DataSet of one welding job: the job row, its groups, its welds and the scanner defaults.
    /// Holds the tables, columns and members that JobStore uses.
    /// </summary>
    public class WeldingJobDataSet : DataSet
    {
        public WeldingJobDataSet()
        {
            DataSetName = "WeldingJobDataSet";

            Tables.Add(new JobTableDataTable());
            Tables.Add(new GroupsTableDataTable());
            Tables.Add(new WeldsTableDataTable());
            Tables.Add(new ScannerTableDataTable());
        }

        public JobTableDataTable JobTable { get => (JobTableDataTable)Tables["JobTable"]; }

        public GroupsTableDataTable GroupsTable { get => (GroupsTableDataTable)Tables["GroupsTable"]; }

        public WeldsTableDataTable WeldsTable { get => (WeldsTableDataTable)Tables["WeldsTable"]; }

        public ScannerTableDataTable ScannerTable { get => (ScannerTableDataTable)Tables["ScannerTable"]; }

        public abstract class TypedTable<TRow> : DataTable where TRow : DataRow
        {
            private readonly Func<DataRowBuilder, TRow> _newRow;

            protected TypedTable(string name, Func<DataRowBuilder, TRow> newRow, params object[] columns)
            {
                TableName = name;
                _newRow = newRow;

                // columns: name, type, name, type, ...
                for (int i = 0; i < columns.Length; i += 2)
                {
                    Columns.Add((string)columns[i], (Type)columns[i + 1]);
                }
            }

            public int Count { get => Rows.Count; }

            public TRow this[int index] { get => (TRow)Rows[index]; }

            protected override Type GetRowType() { return typeof(TRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return _newRow(builder); }
        }

        public class JobTableDataTable : TypedTable<JobTableRow>
        {
            public JobTableDataTable() : base("JobTable", b => new JobTableRow(b),
                "jobid", typeof(Guid), "jobname", typeof(string), "jobnote", typeof(string), "jobunit", typeof(string),
                "jobnumberofgroups", typeof(int), "jobnumberofwelds", typeof(int), "jobtype", typeof(int), "joboperation", typeof(int),
                "versioncreated", typeof(string), "versionsaved", typeof(string), "laseroptimization", typeof(bool),
                "loopGroupActions", typeof(byte[]), "preProcessActions", typeof(byte[]), "postProcessActions", typeof(byte[]),
                "initPointAndShootActions", typeof(byte[]), "showScannerGraphic", typeof(bool), "scannerGraphicTransparency", typeof(int),
                "scannerGraphicColor", typeof(string), "rotaryOverride", typeof(bool), "rotaryRadius", typeof(double), "rotaryWidth", typeof(double),
                "otfTrajectoryOffset", typeof(double), "processingDataHandshake", typeof(bool), "processingDataHandshakeIPAddress", typeof(string),
                "processingDataHandshakePort", typeof(int), "signalMonitor", typeof(byte[]), "waitForGroupLoaded", typeof(bool),
                "cameraScanImages", typeof(byte[]), "robottrajectory", typeof(byte[]), "robotTrajectoryFileName", typeof(string),
                "robotReferenceMarks", typeof(byte[]), "robotSimulatedTrajectory", typeof(byte[]), "camera", typeof(byte[]))
            {
            }

            public JobTableRow NewJobTableRow() { return (JobTableRow)NewRow(); }
        }

        public class GroupsTableDataTable : TypedTable<GroupsTableRow>
        {
            public GroupsTableDataTable() : base("GroupsTable", b => new GroupsTableRow(b),
                "groupid", typeof(Guid), "jobid", typeof(Guid), "groupname", typeof(string), "grouptype", typeof(string), "groupdata", typeof(byte[]))
            {
            }

            public GroupsTableRow NewGroupsTableRow() { return (GroupsTableRow)NewRow(); }

            public void AddGroupsTableRow(GroupsTableRow row) { Rows.Add(row); }
        }

        public class WeldsTableDataTable : TypedTable<WeldsTableRow>
        {
            public WeldsTableDataTable() : base("WeldsTable", b => new WeldsTableRow(b),
                "weldid", typeof(Guid), "groupid", typeof(Guid), "weldname", typeof(string), "weldtype", typeof(string), "weldobject", typeof(byte[]))
            {
            }

            public WeldsTableRow NewWeldsTableRow() { return (WeldsTableRow)NewRow(); }

            public void AddWeldsTableRow(WeldsTableRow row) { Rows.Add(row); }
        }

        public class ScannerTableDataTable : TypedTable<ScannerTableRow>
        {
            public ScannerTableDataTable() : base("ScannerTable", b => new ScannerTableRow(b),
                "scannerid", typeof(Guid), "fovtype", typeof(int), "fovwidth", typeof(double))
            {
            }

            public ScannerTableRow NewScannerTableRow() { return (ScannerTableRow)NewRow(); }
        }

        public class JobTableRow : DataRow
        {
            internal JobTableRow(DataRowBuilder rb) : base(rb) { }

            public Guid jobid { get => (Guid)this["jobid"]; set => this["jobid"] = value; }
            public string jobname { get => (string)this["jobname"]; set => this["jobname"] = value; }
            public string jobnote { get => (string)this["jobnote"]; set => this["jobnote"] = value; }
            public string jobunit { get => (string)this["jobunit"]; set => this["jobunit"] = value; }
            public int jobnumberofgroups { get => (int)this["jobnumberofgroups"]; set => this["jobnumberofgroups"] = value; }
            public int jobnumberofwelds { get => (int)this["jobnumberofwelds"]; set => this["jobnumberofwelds"] = value; }
            public int jobtype { get => (int)this["jobtype"]; set => this["jobtype"] = value; }
            public int joboperation { get => (int)this["joboperation"]; set => this["joboperation"] = value; }
            public string versioncreated { get => (string)this["versioncreated"]; set => this["versioncreated"] = value; }
            public string versionsaved { get => (string)this["versionsaved"]; set => this["versionsaved"] = value; }
            public bool laseroptimization { get => (bool)this["laseroptimization"]; set => this["laseroptimization"] = value; }
            public byte[] loopGroupActions { get => (byte[])this["loopGroupActions"]; set => this["loopGroupActions"] = value; }
            public byte[] preProcessActions { get => (byte[])this["preProcessActions"]; set => this["preProcessActions"] = value; }
            public byte[] postProcessActions { get => (byte[])this["postProcessActions"]; set => this["postProcessActions"] = value; }
            public byte[] initPointAndShootActions { get => (byte[])this["initPointAndShootActions"]; set => this["initPointAndShootActions"] = value; }
            public bool showScannerGraphic { get => (bool)this["showScannerGraphic"]; set => this["showScannerGraphic"] = value; }
            public int scannerGraphicTransparency { get => (int)this["scannerGraphicTransparency"]; set => this["scannerGraphicTransparency"] = value; }
            public string scannerGraphicColor { get => (string)this["scannerGraphicColor"]; set => this["scannerGraphicColor"] = value; }
            public bool rotaryOverride { get => (bool)this["rotaryOverride"]; set => this["rotaryOverride"] = value; }
            public double rotaryRadius { get => (double)this["rotaryRadius"]; set => this["rotaryRadius"] = value; }
            public double rotaryWidth { get => (double)this["rotaryWidth"]; set => this["rotaryWidth"] = value; }
            public double otfTrajectoryOffset { get => (double)this["otfTrajectoryOffset"]; set => this["otfTrajectoryOffset"] = value; }
            public bool processingDataHandshake { get => (bool)this["processingDataHandshake"]; set => this["processingDataHandshake"] = value; }
            public string processingDataHandshakeIPAddress { get => (string)this["processingDataHandshakeIPAddress"]; set => this["processingDataHandshakeIPAddress"] = value; }
            public int processingDataHandshakePort { get => (int)this["processingDataHandshakePort"]; set => this["processingDataHandshakePort"] = value; }
            public byte[] signalMonitor { get => (byte[])this["signalMonitor"]; set => this["signalMonitor"] = value; }
            public bool waitForGroupLoaded { get => (bool)this["waitForGroupLoaded"]; set => this["waitForGroupLoaded"] = value; }
            public byte[] cameraScanImages { get => (byte[])this["cameraScanImages"]; set => this["cameraScanImages"] = value; }
            public byte[] robottrajectory { get => (byte[])this["robottrajectory"]; set => this["robottrajectory"] = value; }
            public string robotTrajectoryFileName { get => (string)this["robotTrajectoryFileName"]; set => this["robotTrajectoryFileName"] = value; }
            public byte[] robotReferenceMarks { get => (byte[])this["robotReferenceMarks"]; set => this["robotReferenceMarks"] = value; }
            public byte[] robotSimulatedTrajectory { get => (byte[])this["robotSimulatedTrajectory"]; set => this["robotSimulatedTrajectory"] = value; }
            public byte[] camera { get => (byte[])this["camera"]; set => this["camera"] = value; }
        }

        public class GroupsTableRow : DataRow
        {
            internal GroupsTableRow(DataRowBuilder rb) : base(rb) { }
        }

        public class WeldsTableRow : DataRow
        {
            internal WeldsTableRow(DataRowBuilder rb) : base(rb) { }
        }

        public class ScannerTableRow : DataRow
        {
            internal ScannerTableRow(DataRowBuilder rb) : base(rb) { }
        }
    }
}
