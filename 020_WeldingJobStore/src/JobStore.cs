/*
 * Keeps one welding job in memory as a typed DataSet and exposes it through get/set methods, XML
 * save/load and reordering helpers. The set holds one job row, an optional scanner row, group
 * rows, and weld rows that point to a group through groupid. CreateNewJob or
 * DeserializeWeldingJobStore must run first, because nearly every job accessor reads or writes
 * JobTable row 0 and throws when that row is missing. Each job setter writes one column and then
 * calls AcceptChanges, so rows stay Unchanged and the DataSet never holds pending edits. Group and
 * weld lookups build DataTable.Select filter strings from Guids or from names that have their
 * quotes escaped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using System.Drawing;
using System.Data;

namespace WeldingJobStore
{
    public class JobStore
    {
        /// <summary>
        /// The live DataSet. CreateNewJob (when a job row already exists) and
        /// DeserializeWeldingJobStore replace it with a new instance, so a reference taken earlier
        /// through GetDataSet keeps pointing at the old data.
        /// </summary>
        private WeldingJobDataSet _jobStore;

        public JobStore()
        {
            _jobStore = new WeldingJobDataSet();
        }

        /// <summary>
        /// Returns the live DataSet itself, so changes a caller makes to its tables show up in this
        /// store directly.
        /// </summary>
        public WeldingJobDataSet GetDataSet { get => _jobStore; }

        /// <summary>
        /// Prepares a value for a quoted DataTable.Select literal by doubling single quotes; for
        /// example Left's becomes Left''s, so the filter reads groupname='Left''s'. A null input is
        /// returned as null.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Prepares a value for a LIKE pattern. It wraps the wildcard characters and the brackets
        /// in brackets so they match literally, and it doubles quotes. For example A*1 becomes
        /// A[*]1 and Line[1] becomes Line[[]1[]]. A null input is returned as null.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            if (value == null)
                return value;

            var sb = new StringBuilder();

            foreach (char ch in value)
            {
                if (ch == '[' || ch == ']' || ch == '*' || ch == '%')
                    sb.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    sb.Append("''");
                else
                    sb.Append(ch);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Before writing, it recounts groups and welds into the job row, so the saved counts match
        /// the tables. It then writes a copy of the whole DataSet, with an inline schema, to path.
        /// The method returns true on success. Any failure, including a missing job row during the
        /// recount, is rethrown, so false is never returned.
        /// </summary>
        public bool SerializeWeldingJobStore(string path)
        {
            try
            {
                UpdateNumbers();

                var datasetcopy = _jobStore.Copy();

                // WriteSchema puts the table definitions in the file, which lets
                // DeserializeWeldingJobStore read it back with ReadSchema.
                datasetcopy.WriteXml(path, XmlWriteMode.WriteSchema);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The file is read into a new DataSet, and only then does that set replace the current
        /// one. If ReadXml throws, the exception reaches the caller and the previous store stays in
        /// place. The method returns true whenever it returns at all.
        /// </summary>
        public bool DeserializeWeldingJobStore(string path)
        {
            WeldingJobDataSet jobStore = new WeldingJobDataSet();

            jobStore.ReadXml(path, XmlReadMode.ReadSchema);

            _jobStore = jobStore;

            return true;
        }

        /// <summary>
        /// Starts a job. If a job row already exists, the whole DataSet is replaced first, so
        /// earlier groups, welds and scanner settings are dropped along with the old job. It then
        /// adds one job row with a fresh Guid and default values. Any exception while the row is
        /// filled or added makes it return false.
        /// </summary>
        public bool CreateNewJob(string jobname)
        {
            // The check uses the row count rather than a flag, so on the very first call the
            // DataSet built by the constructor is reused as it is.
            if (_jobStore.JobTable.Rows.Count > 0)
            {
                _jobStore = new WeldingJobDataSet();
            }

            try
            {
                DataRow row = _jobStore.JobTable.NewJobTableRow();

                var uid = Guid.NewGuid();

                row["jobid"] = uid;
                row["jobname"] = jobname;
                row["jobnote"] = "";
                row["jobunit"] = "";
                row["jobnumberofgroups"] = 0;
                row["jobnumberofwelds"] = 0;
                row["jobtype"] = 0;
                row["joboperation"] = 0;

                row["versioncreated"] = "";
                row["versionsaved"] = "";
                row["laseroptimization"] = false;
                // These action lists, the signal monitor and the camera images start with no data,
                // so their getters return null until a setter stores bytes.
                row["loopGroupActions"] = null;
                row["preProcessActions"] = null;
                row["postProcessActions"] = null;
                row["initPointAndShootActions"] = null;

                row["showScannerGraphic"] = false;
                // A new job starts at 255 here. GetScannerGraphicTransparency falls back to 16
                // only when the column is DBNull or no row exists.
                row["scannerGraphicTransparency"] = 255;
                // Stored as HTML color text and parsed back by GetScannerGraphicColor.
                row["scannerGraphicColor"] = ColorTranslator.ToHtml(Color.Gray);

                row["rotaryOverride"] = false;
                // -1 is the starting value for both rotary dimensions, and the rotary getters also
                // return -1 when no value can be read.
                row["rotaryRadius"] = -1;
                row["rotaryWidth"] = -1;

                row["processingDataHandshake"] = false;
                row["processingDataHandshakeIPAddress"] = "127.0.0.1";
                row["processingDataHandshakePort"] = 55;

                row["signalMonitor"] = null;

                row["waitForGroupLoaded"] = true;

                row["cameraScanImages"] = null;

                _jobStore.JobTable.Rows.Add(row);

                _jobStore.JobTable.AcceptChanges();

                var id = (Guid)_jobStore.JobTable.Rows[0]["jobid"];

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Reads row 0 without checking the row count first, so it throws when no job row exists,
        /// unlike the getters below.
        /// </summary>
        public string GetJobName() { return _jobStore.JobTable[0].jobname != null ? _jobStore.JobTable[0].jobname : string.Empty; }

        /// <summary>
        /// Rejects null or empty names and returns false for them. An accepted name also gets a new
        /// jobid. Groups added earlier keep the previous id in their jobid column, because
        /// AddNewGroup copies the id only at the moment it adds a group.
        /// </summary>
        public bool SetJobName(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                _jobStore.JobTable[0].jobname = name;
                _jobStore.JobTable[0].jobid = Guid.NewGuid();

                _jobStore.JobTable.AcceptChanges();

                return true;
            }

            return false;
        }

        /// <summary>
        /// The getters from here on share one pattern. They return the column of job row 0. If no
        /// job row exists or the column holds DBNull, they return a fixed fallback instead; for
        /// this one the fallback is an empty string.
        /// </summary>
        public string GetJobNote()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["jobnote"]))
                {
                    return _jobStore.JobTable[0].jobnote;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The setters from here on share one pattern. They overwrite one column of job row 0,
        /// commit it with AcceptChanges and return true. They need an existing job row, and they
        /// throw rather than return false when it is missing.
        /// </summary>
        public bool SetJobNote(string note)
        {
            _jobStore.JobTable[0]["jobnote"] = note;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Returns the stored trajectory bytes as they are, or null when there is no job row or no
        /// value.
        /// </summary>
        public byte[] GetRobotTrajectory()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["robottrajectory"]))
                {
                    return _jobStore.JobTable[0].robottrajectory;
                }
            }

            return null;
        }

        public bool SetRobotTrajectory(byte[] trajectory)
        {
            _jobStore.JobTable[0]["robottrajectory"] = trajectory;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback is null here, not an empty string as in GetJobNote, so callers have to
        /// check for null.
        /// </summary>
        public string GetRobotTrajectoryFileName()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["robotTrajectoryFileName"]))
                {
                    return _jobStore.JobTable[0].robotTrajectoryFileName;
                }
            }

            return null;
        }

        public bool SetRobotTrajectoryFileName(string robotTrajectoryFileName)
        {
            _jobStore.JobTable[0]["robotTrajectoryFileName"] = robotTrajectoryFileName;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Like GetRobotTrajectory, it returns null when no job row or value exists.
        /// </summary>
        public byte[] GetRobotReferenceMarks()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["robotReferenceMarks"]))
                {
                    return _jobStore.JobTable[0].robotReferenceMarks;
                }
            }

            return null;
        }

        /// <summary>
        /// The parameter is named trajectory, but its bytes go into the robotReferenceMarks column.
        /// </summary>
        public bool SetRobotReferenceMarks(byte[] trajectory)
        {
            _jobStore.JobTable[0]["robotReferenceMarks"] = trajectory;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        public byte[] GetRobotSimulatedTrajectory()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["robotSimulatedTrajectory"]))
                {
                    return _jobStore.JobTable[0].robotSimulatedTrajectory;
                }
            }

            return null;
        }

        public bool SetRobotSimulatedTrajectory(byte[] trajectory)
        {
            _jobStore.JobTable[0]["robotSimulatedTrajectory"] = trajectory;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }
        /// <summary>
        /// Returns the camera bytes, or null when no job row or value exists.
        /// </summary>
        public byte[] GetCamera()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["camera"]))
                {
                    return _jobStore.JobTable[0].camera;
                }
            }

            return null;
        }

        public bool SetCamera(byte[] camera)
        {
            _jobStore.JobTable[0]["camera"] = camera;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback is an empty string, which matches the empty unit that CreateNewJob stores.
        /// </summary>
        public string GetJobUnit()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["jobunit"]))
                {
                    return _jobStore.JobTable[0].jobunit;
                }
            }

            return string.Empty;
        }

        public bool SetJobUnit(string unit)
        {
            _jobStore.JobTable[0]["jobunit"] = unit;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// -1 means the value could not be read, which keeps it apart from the 0 that CreateNewJob
        /// stores. UpdateNumbers overwrites this column on every save.
        /// </summary>
        public int GetJobNumberOfGroups()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["jobnumberofgroups"]))
                {
                    return _jobStore.JobTable[0].jobnumberofgroups;
                }
            }

            return -1;
        }

        public bool SetJobNumberOfGroups(int n)
        {
            _jobStore.JobTable[0]["jobnumberofgroups"] = n;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        public string GetVersionCreated()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["versioncreated"]))
                {
                    return _jobStore.JobTable[0].versioncreated;
                }
            }

            return "1.0.0.0";
        }

        public bool SetVersionCreated(string n)
        {
            _jobStore.JobTable[0]["versioncreated"] = n;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The same fallback rule as GetVersionCreated applies to the saved-version column.
        /// </summary>
        public string GetVersionSaved()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["versionsaved"]))
                {
                    return _jobStore.JobTable[0].versionsaved;
                }
            }

            return "1.0.0.0";
        }

        public bool SetVersionSaved(string n)
        {
            _jobStore.JobTable[0]["versionsaved"] = n;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback -1 sets an unreadable value apart from the 0 that CreateNewJob stores.
        /// </summary>
        public int GetJobType()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["jobtype"]))
                {
                    return _jobStore.JobTable[0].jobtype;
                }
            }

            return -1;
        }

        public bool SetJobType(int n)
        {
            _jobStore.JobTable[0]["jobtype"] = n;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback -1 sets an unreadable value apart from the 0 that CreateNewJob stores.
        /// </summary>
        public int GetJobOperation()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["joboperation"]))
                {
                    return _jobStore.JobTable[0].joboperation;
                }
            }

            return -1;
        }

        public bool SetJobOperation(int n)
        {
            _jobStore.JobTable[0]["joboperation"] = n;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Returns false both when the flag is off and when it cannot be read.
        /// </summary>
        public bool GetLaserOptimization()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["laseroptimization"]))
                {
                    return _jobStore.JobTable[0].laseroptimization;
                }
            }

            return false;
        }

        public bool SetLaserOptimization(bool b)
        {
            _jobStore.JobTable[0]["laseroptimization"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Returns false both when the graphic is switched off and when the value cannot be read.
        /// </summary>
        public bool GetShowScannerGraphic()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["showScannerGraphic"]))
                {
                    return _jobStore.JobTable[0].showScannerGraphic;
                }
            }

            return false;
        }

        public bool SetShowScannerGraphic(bool b)
        {
            _jobStore.JobTable[0]["showScannerGraphic"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback is 16, while CreateNewJob stores 255. A job whose column is DBNull
        /// therefore reads as 16.
        /// </summary>
        public int GetScannerGraphicTransparency()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["scannerGraphicTransparency"]))
                {
                    return _jobStore.JobTable[0].scannerGraphicTransparency;
                }
            }

            return 16;
        }

        public bool SetScannerGraphicTransparency(int t)
        {
            _jobStore.JobTable[0]["scannerGraphicTransparency"] = t;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Turns the stored HTML text back into a Color. Because the text carries no alpha channel,
        /// the transparency lives separately in scannerGraphicTransparency.
        /// </summary>
        public Color GetScannerGraphicColor()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["scannerGraphicColor"]))
                {
                    return ColorTranslator.FromHtml(_jobStore.JobTable[0].scannerGraphicColor);
                }
            }

            return Color.Gray;
        }

        /// <summary>
        /// ColorTranslator.ToHtml writes either a known color name or #RRGGBB, and it drops alpha.
        /// For example, a color with alpha 128 and RGB 255, 0, 16 is stored as #FF0010 and reads
        /// back fully opaque.
        /// </summary>
        public bool SetScannerGraphicColor(Color c)
        {
            _jobStore.JobTable[0]["scannerGraphicColor"] = ColorTranslator.ToHtml(c);

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Returns null when no job row or value exists. CreateNewJob leaves this column empty.
        /// </summary>
        public byte[] GetSignalMonitor()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["signalMonitor"]))
                {
                    return _jobStore.JobTable[0].signalMonitor;
                }
            }

            return null;
        }

        public bool SetSignalMonitor(byte[] b)
        {
            _jobStore.JobTable[0]["signalMonitor"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }


        /// <summary>
        /// Returns null when no job row or value exists. CreateNewJob leaves this column empty.
        /// </summary>
        public byte[] GetCameraScanImages()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["cameraScanImages"]))
                {
                    return _jobStore.JobTable[0].cameraScanImages;
                }
            }

            return null;
        }

        public bool SetCameraScanImages(byte[] b)
        {
            _jobStore.JobTable[0]["cameraScanImages"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The four action getters that follow return null until a matching setter has stored
        /// bytes, because CreateNewJob leaves all four columns empty.
        /// </summary>
        public byte[] GetLoopGroupActions()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["loopGroupActions"]))
                {
                    return _jobStore.JobTable[0].loopGroupActions;
                }
            }

            return null;
        }

        public bool SetLoopGroupActions(byte[] b)
        {
            _jobStore.JobTable[0]["loopGroupActions"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        public byte[] GetInitPointAndShootActions()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["initPointAndShootActions"]))
                {
                    return _jobStore.JobTable[0].initPointAndShootActions;
                }
            }

            return null;
        }

        public bool SetInitPointAndShootActions(byte[] b)
        {
            _jobStore.JobTable[0]["initPointAndShootActions"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        public byte[] GetPreProcessActions()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["preProcessActions"]))
                {
                    return _jobStore.JobTable[0].preProcessActions;
                }
            }

            return null;
        }

        public bool SetPreProcessActions(byte[] b)
        {
            _jobStore.JobTable[0]["preProcessActions"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        public byte[] GetPostProcessActions()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["postProcessActions"]))
                {
                    return _jobStore.JobTable[0].postProcessActions;
                }
            }

            return null;
        }

        public bool SetPostProcessActions(byte[] b)
        {
            _jobStore.JobTable[0]["postProcessActions"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback -1 sets an unreadable value apart from the 0 that CreateNewJob stores.
        /// UpdateNumbers overwrites this column on every save.
        /// </summary>
        public int GetJobNumberOfWelds()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["jobnumberofwelds"]))
                {
                    return _jobStore.JobTable[0].jobnumberofwelds;
                }
            }

            return -1;
        }

        public bool SetJobNumberOfWelds(int n)
        {
            _jobStore.JobTable[0]["jobnumberofwelds"] = n;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        public bool GetRotaryOverride()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["rotaryOverride"]))
                {
                    return _jobStore.JobTable[0].rotaryOverride;
                }
            }

            return false;
        }


        public bool SetRotaryOverride(bool b)
        {
            _jobStore.JobTable[0]["rotaryOverride"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Returns -1 when no value can be read, the same number CreateNewJob stores for a new job.
        /// </summary>
        public double GetRotaryRadius()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["rotaryRadius"]))
                {
                    return _jobStore.JobTable[0].rotaryRadius;
                }
            }

            return -1;
        }


        public bool SetRotaryRadius(double radius)
        {
            _jobStore.JobTable[0]["rotaryRadius"] = radius;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        public double GetRotaryWidth()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["rotaryWidth"]))
                {
                    return _jobStore.JobTable[0].rotaryWidth;
                }
            }

            return -1;
        }


        public bool SetRotaryWidth(double width)
        {
            _jobStore.JobTable[0]["rotaryWidth"] = width;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback is double.MinValue rather than -1, and CreateNewJob sets no value here. A
        /// new job therefore returns double.MinValue until SetOtfTrajectoryOffset is called.
        /// </summary>
        public double GetOtfTrajectoryOffset()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["otfTrajectoryOffset"]))
                {
                    return _jobStore.JobTable[0].otfTrajectoryOffset;
                }
            }

            return double.MinValue;
        }


        /// <summary>
        /// Takes a float, while the getter returns a double, so precision is limited to float on
        /// the way in.
        /// </summary>
        public bool SetOtfTrajectoryOffset(float offset)
        {
            _jobStore.JobTable[0]["otfTrajectoryOffset"] = offset;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback is false, but CreateNewJob stores true. A new job therefore reads as
        /// waiting until the flag is cleared.
        /// </summary>
        public bool GetWaitForGroupLoaded()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["waitForGroupLoaded"]))
                {
                    return _jobStore.JobTable[0].waitForGroupLoaded;
                }
            }

            return false;
        }


        public bool SetWaitForGroupLoaded(bool b_wait)
        {
            _jobStore.JobTable[0]["waitForGroupLoaded"] = b_wait;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        public bool GetProcessingDataHandshake()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["processingDataHandshake"]))
                {
                    return _jobStore.JobTable[0].processingDataHandshake;
                }
            }

            return false;
        }

        public bool SetProcessingDataHandshake(bool b)
        {
            _jobStore.JobTable[0]["processingDataHandshake"] = b;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback is an empty string. CreateNewJob stores the loopback address 127.0.0.1.
        /// </summary>
        public string GetProcessingDataHandshakeIPAddress()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["processingDataHandshakeIPAddress"]))
                {
                    return _jobStore.JobTable[0].processingDataHandshakeIPAddress;
                }
            }

            return "";
        }

        public bool SetProcessingDataHandshakeIPAddress(string n)
        {
            _jobStore.JobTable[0]["processingDataHandshakeIPAddress"] = n;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// The fallback is -1. CreateNewJob stores port 55.
        /// </summary>
        public int GetProcessingDataHandshakePort()
        {
            if (_jobStore.JobTable.Count > 0)
            {
                if (!Convert.IsDBNull(_jobStore.JobTable[0]["processingDataHandshakePort"]))
                {
                    return _jobStore.JobTable[0].processingDataHandshakePort;
                }
            }

            return -1;
        }

        public bool SetProcessingDataHandshakePort(int n)
        {
            _jobStore.JobTable[0]["processingDataHandshakePort"] = n;

            _jobStore.JobTable.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Returns the jobid of row 0. Like GetJobName, it does not check the row count and throws
        /// when no job row exists.
        /// </summary>
        public Guid GetJobId()
        {
            if (_jobStore.JobTable[0].jobid != Guid.Empty)
            {
                return _jobStore.JobTable[0].jobid;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Keeps at most one scanner row through this method. The first call adds a row with a
        /// fresh scannerid. Later calls overwrite the field-of-view values on row 0 and keep its
        /// id. Any exception gives false.
        /// </summary>
        public bool SetScannerDefaults(int fovType, double fovWidth)
        {
            try
            {
                DataRow row;

                if (_jobStore.ScannerTable.Rows.Count == 0)
                {
                    row = _jobStore.ScannerTable.NewScannerTableRow();

                    row["scannerid"] = Guid.NewGuid();

                    row["fovtype"] = fovType;
                    row["fovwidth"] = fovWidth;

                    _jobStore.ScannerTable.Rows.Add(row);
                }
                else
                {
                    row = _jobStore.ScannerTable.Rows[0];

                    row["fovtype"] = fovType;
                    row["fovwidth"] = fovWidth;
                }

                _jobStore.ScannerTable.AcceptChanges();

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Group names are unique within the table. When the name already exists, success is set to
        /// false and the existing group's id is returned, not Guid.Empty. Guid.Empty with success
        /// false means adding the row failed.
        /// </summary>
        public Guid AddNewGroup(string groupname, string grouptype, byte[] groupdata, ref bool success)
        {
            // The filter compares whole names after quotes are doubled, so a name that contains an
            // apostrophe still forms a valid filter.
            var groupnames = _jobStore.GroupsTable.Select("groupname='" + EscapeFilterValue(groupname) + "'");

            if ((groupnames != null) && (groupnames.Length > 0))
            {
                success = false;
                return (Guid)groupnames[0]["groupid"];
            }

            try
            {
                var row = _jobStore.GroupsTable.NewGroupsTableRow();

                Guid uid = Guid.NewGuid();

                row["groupid"] = uid;
                // The group takes the current job's id, which is why a job row must exist. With no
                // job row, the catch returns Guid.Empty.
                row["jobid"] = _jobStore.JobTable[0].jobid;
                row["groupname"] = groupname;
                row["grouptype"] = grouptype;
                // A null groupdata leaves the column DBNull. GetGroupData's byte[] cast then
                // throws for that group.
                if (groupdata != null)
                {
                    row["groupdata"] = groupdata;
                }

                _jobStore.GroupsTable.AddGroupsTableRow(row);

                _jobStore.GroupsTable.AcceptChanges();

                success = true;
                return uid;
            }
            catch
            {
                success = false;
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Removes only the group row. Weld rows whose groupid matches are not touched here. An
        /// unknown id does nothing.
        /// </summary>
        public void DeleteGroup(Guid groupid)
        {
            // A Guid turns into its standard hyphenated text, so the filter reads
            // groupid='xxxxxxxx-xxxx-…', and Select compares that text with the Guid column.
            var row = _jobStore.GroupsTable.Select("groupid='" + groupid + "'");

            if (row.Length != 0)
            {
                _jobStore.GroupsTable.Rows.Remove(row[0]);
                _jobStore.GroupsTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Empties every table and disposes the DataSet, so it is meant as the last call on this
        /// store.
        /// </summary>
        public void CleanUp()
        {
            _jobStore.Clear();
            _jobStore.Dispose();
        }

        /// <summary>
        /// Clears the group rows only. Welds, the job row and the scanner row remain.
        /// </summary>
        public void ClearEveryting()
        {
            _jobStore.GroupsTable.Rows.Clear();
        }

        /// <summary>
        /// Select() with no filter returns every current group row, so this is the group count.
        /// </summary>
        public int GetGroupsCount()
        {
            return _jobStore.GroupsTable.Select().Length;
        }

        /// <summary>
        /// Walks GroupsTable in row order and returns every group's name. That order is the one
        /// InsertGroupAbove and InsertGroupBelow rearrange.
        /// </summary>
        public List<string> GetGroupNames(Guid jobid)
        {
            List<string> groupnames = new List<string>();

            DataRow[] resultRows;

            DataRow[] rows = _jobStore.GroupsTable.AsEnumerable().Cast<DataRow>().ToArray();

            resultRows = rows;

            if (resultRows.Length != 0)
            {
                foreach (var row in resultRows)
                {
                    groupnames.Add((string)row["groupname"]);
                }
            }

            return groupnames;
        }

        /// <summary>
        /// Returns every group's id in row order, in step with GetGroupNames. GetNumbers uses this
        /// list to count groups.
        /// </summary>
        public List<Guid> GetGroupsIds(Guid jobid)
        {
            List<Guid> ids = new List<Guid>();

            DataRow[] resultRows;

            DataRow[] rows = _jobStore.GroupsTable.AsEnumerable().Cast<DataRow>().ToArray();
           
            resultRows = rows;

            if (resultRows.Length != 0)
            {
                foreach (var row in resultRows)
                {
                    ids.Add((Guid)row["groupid"]);
                }
            }

            return ids;
        }

        /// <summary>
        /// Returns an empty string when no group has that id.
        /// </summary>
        public string GetGroupName(Guid guid)
        {
            var rows = _jobStore.GroupsTable.Select("groupid='" + guid + "'");

            if (rows.Length != 0)
            {
                return (string)rows[0]["groupname"];
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns true whether or not a group matched. False appears only when writing the name
        /// throws. This method does not check the new name against other groups, unlike
        /// AddNewGroup.
        /// </summary>
        public bool SetGroupName(Guid groupid, string groupname)
        {
            try
            {
                var rows = _jobStore.GroupsTable.Select("groupid='" + groupid + "'");

                if (rows.Length != 0)
                {
                    var row = rows[0];

                    row["groupname"] = groupname;

                    _jobStore.GroupsTable.AcceptChanges();
                }

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Looks a group up by exact name, so names are treated as keys. Guid.Empty means there is
        /// no such group.
        /// </summary>
        public Guid GetGroupId(string groupname)
        {
            var rows = _jobStore.GroupsTable.Select("groupname='" + EscapeFilterValue(groupname) + "'");

            if (rows.Length != 0)
            {
                return (Guid)rows[0]["groupid"];
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns the first group with that exact name, or null when there is none. A group whose
        /// groupdata is DBNull throws InvalidCastException, and that exception is rethrown to the
        /// caller.
        /// </summary>
        public byte[] GetGroupData(string groupname)
        {
            try
            {
                var rows = _jobStore.GroupsTable.Select("groupname='" + EscapeFilterValue(groupname) + "'");

                if (rows.Length > 0)
                {
                    var row = rows[0];

                    return (byte[])row["groupdata"];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return null;
        }

        /// <summary>
        /// Returns true after storing the data for an existing group. It returns false when the id
        /// matches no group. Exceptions are rethrown.
        /// </summary>
        public bool SetGroupData(Guid groupid, byte[] groupdata)
        {
            try
            {
                var rows = _jobStore.GroupsTable.Select("groupid='" + groupid + "'");

                if (rows.Length != 0)
                {
                    var row = rows[0];

                    row["groupdata"] = groupdata;

                    _jobStore.GroupsTable.AcceptChanges();

                    return true;
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when a group with that id exists.
        /// </summary>
        public bool SetGroupLocation(Guid groupid)
        {
            var rows = _jobStore.GroupsTable.Select("groupid='" + groupid + "'");

            if (rows.Length != 0)
            {
                _jobStore.GroupsTable.AcceptChanges();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a weld row under groupid without checking that the group exists or that the weld
        /// name is unique. A null weldobject or an empty weldtype leaves that column DBNull.
        /// GetWeldObject and GetWeldType then throw on their casts for that weld.
        /// </summary>
        public Guid AddNewWeld(string weldname, Guid groupid, string weldtype, byte[] weldobject, ref bool success)
        {
            try
            {
                var row = _jobStore.WeldsTable.NewWeldsTableRow();

                Guid uid = Guid.NewGuid();

                row["weldid"] = uid;
                row["groupid"] = groupid;
                row["weldname"] = weldname;
                if (weldobject != null)
                {
                    row["weldobject"] = weldobject;
                }
                if (!string.IsNullOrEmpty(weldtype))
                {
                    row["weldtype"] = weldtype;
                }

                _jobStore.WeldsTable.AddWeldsTableRow(row);

                _jobStore.WeldsTable.AcceptChanges();

                success = true;
                return uid;
            }
            catch
            {
                success = false;
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Returns the names of all welds whose groupid matches, or an empty list. GetNumbers sums
        /// the sizes of these lists to count welds.
        /// </summary>
        public List<string> GetWeldNames(Guid groupid)
        {
            List<string> weldnames = new List<string>();

            var rows = _jobStore.WeldsTable.Select("groupid='" + groupid + "'");

            if (rows.Length != 0)
            {
                foreach (var row in rows)
                {
                    weldnames.Add((string)row["weldname"]);
                }
            }

            return weldnames;
        }

        /// <summary>
        /// Returns the ids of all welds in the group, or an empty list when none match.
        /// </summary>
        public List<Guid> GetWeldIds(Guid groupid)
        {
            List<Guid> ids = new List<Guid>();

            var rows = _jobStore.WeldsTable.Select("groupid='" + groupid + "'");

            if (rows.Length != 0)
            {
                foreach (var row in rows)
                {
                    ids.Add((Guid)row["weldid"]);
                }
            }

            return ids;
        }

        /// <summary>
        /// Like SetGroupName, it returns true even when no weld matched, and false only on an
        /// exception.
        /// </summary>
        public bool SetWeldName(Guid weldid, string weldname)
        {
            try
            {
                var rows = _jobStore.WeldsTable.Select("weldid='" + weldid + "'");

                if (rows.Length != 0)
                {
                    var row = rows[0];

                    row["weldname"] = weldname;

                    _jobStore.WeldsTable.AcceptChanges();
                }

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Removes the first weld with that id and commits the removal. An unknown id does nothing.
        /// </summary>
        public void DeleteWeld(Guid weldid)
        {
            var row = _jobStore.WeldsTable.Select("weldid='" + weldid + "'");

            if (row.Length != 0)
            {
                _jobStore.WeldsTable.Rows.Remove(row[0]);
                _jobStore.WeldsTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Counts the welds in a group whose names start with weldTag. The LIKE escaping lets a tag
        /// with brackets or wildcards match literally. For example, tag Line[1] gives the pattern
        /// 'Line[[]1[]]%', which matches Line[1]a but not Line1a. A null tag gives '%', which
        /// counts every weld in the group that has a name.
        /// </summary>
        public int GetWeldFigureCount(Guid groupid, string weldTag)
        {
            var figures = _jobStore.WeldsTable.Select("groupid='" + groupid + "' and weldname like '" + EscapeLikeValue(weldTag) + "%'", "weldname ASC", DataViewRowState.CurrentRows);

            if (figures != null)
            {
                return figures.Length;
            }

            return 0;
        }

        /// <summary>
        /// Looks for an exact weld name within one group, even though the method name mentions an
        /// id. The same name in another group does not count.
        /// </summary>
        public bool IsWeldIdPresentInGroup(Guid groupid, string weldname)
        {
            var rows = _jobStore.WeldsTable.Select("groupid='" + groupid + "' and weldname='" + EscapeFilterValue(weldname) + "'");

            return rows.Count() != 0;
        }

        /// <summary>
        /// Returns the same ids as GetWeldIds for the same group.
        /// </summary>
        public List<Guid> GetWeldIdsInGroup(Guid groupid)
        {
            List<Guid> ids = new List<Guid>();

            var rows = _jobStore.WeldsTable.Select("groupid='" + groupid + "'");

            if (rows.Length != 0)
            {
                foreach (var row in rows)
                {
                    ids.Add((Guid)row["weldid"]);
                }
            }

            return ids;
        }

        /// <summary>
        /// ToString turns a DBNull name into an empty string. That empty string cannot be told
        /// apart from the not-found result.
        /// </summary>
        public string GetWeldNameById(Guid weldid)
        {
            var rows = _jobStore.WeldsTable.Select("weldid='" + weldid + "'");

            if (rows.Length != 0)
            {
                return rows[0]["weldname"].ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Moves a weld to another group by rewriting its groupid only. Its position in WeldsTable
        /// stays the same, and the target group's existence is not checked.
        /// </summary>
        public void UpdateGroupId(Guid sourceweldid, Guid grouid)
        {
            var rows = _jobStore.WeldsTable.Select("weldid='" + sourceweldid + "'");
            if (rows.Length != 0)
            {
                if (rows.Length != 0)
                {
                    rows[0]["groupid"] = grouid;
                    _jobStore.WeldsTable.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Moves the source group row to just above the target row in GroupsTable. The source row
        /// is deleted and rebuilt from its values, so its groupid and data are kept. Its welds are
        /// taken out and added again at the end of WeldsTable. Equal ids do nothing. When either id
        /// is missing, an Exception is thrown.
        /// </summary>
        public void InsertGroupAbove(Guid sourcegroupid, Guid destgroupid)
        {
            if (sourcegroupid != destgroupid)
            {
                var rows_source = _jobStore.GroupsTable.Select("groupid='" + sourcegroupid + "'");
                var rows_target = _jobStore.GroupsTable.Select("groupid='" + destgroupid + "'");

                if (rows_source.Length != 0 && rows_target.Length != 0)
                {
                    // Both indexes are taken before anything is removed. The adjustment further
                    // down corrects the target index for the removal that follows.
                    int iSource = _jobStore.GroupsTable.Rows.IndexOf(rows_source[0]);
                    int iTarget = _jobStore.GroupsTable.Rows.IndexOf(rows_target[0]);

                    // The values are copied before Remove, because the row cannot be read once it
                    // has been removed.
                    object[] sourceItems = rows_source[0].ItemArray;

                    var rows_welds = _jobStore.WeldsTable.Select("groupid='" + sourcegroupid + "'");


                    Dictionary<Guid, object[]> welds = new Dictionary<Guid, object[]>();

                    if (rows_welds != null)
                    {
                        // Each weld's values are stored under its weldid, and then the row is
                        // removed. The welds come back only after the group row has been added
                        // again.
                        rows_welds.ToList().ForEach(dr =>
                        {
                            welds.Add((Guid)dr["weldid"], dr.ItemArray);
                            _jobStore.WeldsTable.Rows.Remove(dr);
                        });
                    }

                    _jobStore.GroupsTable.Rows.Remove(rows_source[0]);
                    DataRow myGrouprow = _jobStore.GroupsTable.NewRow();
                    myGrouprow.ItemArray = sourceItems;

                    // Removing a row above the target shifts the target up by one. Example: with
                    // [A,B,C,D] and A moved above C, iSource is 0 and iTarget is 2. After the
                    // removal C sits at 1, iTarget becomes 1, and the result is [B,A,C,D]. Moving
                    // D above B needs no adjustment and gives [A,D,B,C].
                    if (iSource < iTarget && iTarget > 0)
                        iTarget--;

                    _jobStore.GroupsTable.Rows.InsertAt(myGrouprow, iTarget);

                    // The welds are added again as new rows with their old values, so their ids
                    // and groupid still point at the moved group. They now sit at the end of
                    // WeldsTable.
                    welds.Keys.ToList().ForEach(weldguid =>
                    {
                        DataRow myrow = _jobStore.WeldsTable.NewRow();
                        myrow.ItemArray = welds[weldguid];
                        _jobStore.WeldsTable.Rows.Add(myrow);
                    });

                    // Commits the weld and group changes in one step, so the removals and
                    // additions leave no pending state.
                    _jobStore.WeldsTable.AcceptChanges();
                    _jobStore.GroupsTable.AcceptChanges();
                }
                else
                    throw new Exception("Unhandled exception in " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The same as InsertGroupAbove, except that the source group lands just below the target
        /// group.
        /// </summary>
        public void InsertGroupBelow(Guid sourcegroupid, Guid destgroupid)
        {
            if (sourcegroupid != destgroupid)
            {
                var rows_source = _jobStore.GroupsTable.Select("groupid='" + sourcegroupid + "'");
                var rows_target = _jobStore.GroupsTable.Select("groupid='" + destgroupid + "'");

                if (rows_source.Length != 0 && rows_target.Length != 0)
                {
                    int iSource = _jobStore.GroupsTable.Rows.IndexOf(rows_source[0]);
                    int iTarget = _jobStore.GroupsTable.Rows.IndexOf(rows_target[0]);

                    object[] sourceItems = rows_source[0].ItemArray;

                    var rows_welds = _jobStore.WeldsTable.Select("groupid='" + sourcegroupid + "'");

                    Dictionary<Guid, object[]> welds = new Dictionary<Guid, object[]>();

                    if (rows_welds != null)
                    {
                        rows_welds.ToList().ForEach(dr =>
                        {
                            welds.Add((Guid)dr["weldid"], dr.ItemArray);
                            _jobStore.WeldsTable.Rows.Remove(dr);
                        });
                    }

                    _jobStore.GroupsTable.Rows.Remove(rows_source[0]);
                    DataRow myGrouprow = _jobStore.GroupsTable.NewRow();
                    myGrouprow.ItemArray = sourceItems;

                    // Inserting below the target means index iTarget+1, but only when the source
                    // was below the target. When the source was above, removing it already shifts
                    // the target up. Example: with [A,B,C,D] and A moved below C, there is no
                    // adjustment, C is at 1, insertion at 2 gives [B,C,A,D]. With D moved below A,
                    // iTarget becomes 1 and the result is [A,D,B,C].
                    if (iSource > iTarget)
                        iTarget++;

                    _jobStore.GroupsTable.Rows.InsertAt(myGrouprow, iTarget);

                    welds.Keys.ToList().ForEach(weldguid =>
                    {
                        DataRow myrow = _jobStore.WeldsTable.NewRow();
                        myrow.ItemArray = welds[weldguid];
                        _jobStore.WeldsTable.Rows.Add(myrow);
                    });

                    _jobStore.WeldsTable.AcceptChanges();
                    _jobStore.GroupsTable.AcceptChanges();
                }
                else
                    throw new Exception("Unhandled exception in " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Moves a weld to just above the target weld in WeldsTable. The weld also takes the
        /// target's groupid, so a drag onto a weld in another group moves it into that group. Equal
        /// ids do nothing, and missing ids throw.
        /// </summary>
        public void InsertWeldAbove(Guid sourceweldid, Guid destweldid)
        {
            if (sourceweldid != destweldid)
            {
                var rows_source = _jobStore.WeldsTable.Select("weldid='" + sourceweldid + "'");
                var rows_target = _jobStore.WeldsTable.Select("weldid='" + destweldid + "'");

                if (rows_source.Length != 0 && rows_target.Length != 0)
                {
                    int iSource = _jobStore.WeldsTable.Rows.IndexOf(rows_source[0]);
                    int iTarget = _jobStore.WeldsTable.Rows.IndexOf(rows_target[0]);

                    object[] sourceItems = rows_source[0].ItemArray;

                    _jobStore.WeldsTable.Rows.Remove(rows_source[0]);
                    DataRow myrow = _jobStore.WeldsTable.NewRow();
                    myrow.ItemArray = sourceItems;

                    // Joins the target's group before insertion, so the moved weld sits among that
                    // group's welds.
                    myrow["groupid"] = rows_target[0]["groupid"];

                    // The same index correction as InsertGroupAbove. For example, with [w1,w2,w3]
                    // and w1 moved above w3, the result is [w2,w1,w3].
                    if (iSource < iTarget && iTarget > 0)
                        iTarget--;

                    _jobStore.WeldsTable.Rows.InsertAt(myrow, iTarget);

                    _jobStore.WeldsTable.AcceptChanges();
                }
                else
                    throw new Exception("Unhandled exception in " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Moves a weld to just below the target weld and into the target's group. The index rule
        /// matches InsertGroupBelow.
        /// </summary>
        public void InsertWeldBelow(Guid sourceweldid, Guid destweldid)
        {
            if (sourceweldid != destweldid)
            {
                var rows_source = _jobStore.WeldsTable.Select("weldid='" + sourceweldid + "'");
                var rows_target = _jobStore.WeldsTable.Select("weldid='" + destweldid + "'");

                if (rows_source.Length != 0 && rows_target.Length != 0)
                {
                    int iSource = _jobStore.WeldsTable.Rows.IndexOf(rows_source[0]);
                    int iTarget = _jobStore.WeldsTable.Rows.IndexOf(rows_target[0]);

                    object[] sourceItems = rows_source[0].ItemArray;

                    _jobStore.WeldsTable.Rows.Remove(rows_source[0]);
                    DataRow myrow = _jobStore.WeldsTable.NewRow();
                    myrow.ItemArray = sourceItems;

                    myrow["groupid"] = rows_target[0]["groupid"];

                    // Example: with [w1,w2,w3] and w3 moved below w1, iSource is 2 and iTarget is
                    // 0. iTarget becomes 1, and the result is [w1,w3,w2].
                    if (iSource > iTarget)
                        iTarget++;

                    _jobStore.WeldsTable.Rows.InsertAt(myrow, iTarget);

                    _jobStore.WeldsTable.AcceptChanges();
                }
                else
                    throw new Exception("Unhandled exception in " + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns the weldid of the last row in WeldsTable, or Guid.Empty when the table is empty.
        /// After the group moves above, this can be a weld from the group that was moved.
        /// </summary>
        public Guid GetLastRow()
        {
            int iLastRowIndex = _jobStore.WeldsTable.Rows.Count;

            Guid lastweldid = new Guid();

            if (_jobStore.WeldsTable.Rows.Count == 0)
            {
                lastweldid = Guid.Empty;
            }
            else
            {
                lastweldid = (Guid)_jobStore.WeldsTable.Rows[iLastRowIndex - 1]["weldid"];
            }

            return lastweldid;
        }

        /// <summary>
        /// Returns Unknown only when no weld has that id. A weld added with an empty type holds
        /// DBNull, and the string cast throws for it.
        /// </summary>
        public string GetWeldType(Guid weldid)
        {
            try
            {
                var rows = _jobStore.WeldsTable.Select("weldid='" + weldid + "'");

                if (rows.Length != 0)
                {
                    return (string)rows[0]["weldtype"];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return "Unknown";
        }

        /// <summary>
        /// Returns true after updating an existing weld and false when the id matches nothing.
        /// Exceptions are rethrown.
        /// </summary>
        public bool SetWeldType(Guid weldid, string weldtype)
        {
            try
            {
                var rows = _jobStore.WeldsTable.Select("weldid='" + weldid + "'");

                if (rows.Length != 0)
                {
                    rows[0]["weldtype"] = weldtype;

                    _jobStore.WeldsTable.AcceptChanges();

                    return true;
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the id matches no weld. A weld added with a null object throws
        /// InvalidCastException here.
        /// </summary>
        public byte[] GetWeldObject(Guid weldid)
        {
            try
            {
                var rows = _jobStore.WeldsTable.Select("weldid='" + weldid + "'");

                if (rows.Length != 0)
                {
                    return (byte[])rows[0]["weldobject"];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return null;
        }

        /// <summary>
        /// Fills both ref arguments from one lookup. When no weld matches, both keep the values the
        /// caller passed in. A DBNull object or type throws.
        /// </summary>
        public void GetWeldObjectAndType(Guid weldid, ref byte[] weldObject, ref string weldType)
        {
            try
            {
                var rows = _jobStore.WeldsTable.Select("weldid='" + weldid + "'");

                if (rows.Length != 0)
                {
                    weldObject = (byte[])rows[0]["weldobject"];
                    weldType = (string)rows[0]["weldtype"];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns true when the weld exists and false otherwise. Exceptions are rethrown.
        /// </summary>
        public bool SetWeldObject(Guid weldid, byte[] weldobject)
        {
            try
            {
                var rows = _jobStore.WeldsTable.Select("weldid='" + weldid + "'");

                if (rows.Length != 0)
                {
                    rows[0]["weldobject"] = weldobject;

                    _jobStore.WeldsTable.AcceptChanges();

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Counts groups from GetGroupsIds and adds up each group's weld count from GetWeldNames.
        /// Welds whose groupid matches no group are left out of the total. Example: two groups with
        /// 3 and 1 welds give 2 and 4.
        /// </summary>
        public void GetNumbers(ref int numberOfGroups, ref int numberOfWelds)
        {
            int total_number_of_welds = 0;

            // GetJobId reads job row 0, so this throws when no job row exists.
            List<Guid> groupIds = GetGroupsIds(GetJobId());

            groupIds.ForEach(g =>
            {
                List<string> weldNamesInGroup = GetWeldNames(g);
                total_number_of_welds += weldNamesInGroup.Count;
            });

            numberOfGroups = groupIds.Count();
            numberOfWelds = total_number_of_welds;
        }
        
        /// <summary>
        /// Writes the counts from GetNumbers into the job row through the normal setters.
        /// SerializeWeldingJobStore calls it right before writing, so the saved file carries
        /// current totals.
        /// </summary>
        void UpdateNumbers()
        {
            int nGroups = 0;
            int nWelds = 0;

            GetNumbers(ref nGroups, ref nWelds);

            SetJobNumberOfGroups(nGroups);
            SetJobNumberOfWelds(nWelds);
        }
    }
}
