/*
 * Holds one run record as plain settable properties with no logic: timing and identity values are
 * strings, the six pose values and the displacement are doubles, and the database name and entry
 * are strings.
 */
namespace PriraTor.AlignmentObjects
{
    public class RunData
    {
        public string ExecutionTime { get; set; }

        public string Timestamp { get; set; }

        public string RunId { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public double RX { get; set; }

        public double RY { get; set; }

        public double RZ { get; set; }

        public double Displacement { get; set; }

        public string Time { get; set; }

        public string DatabaseName { get; set; }

        public string DatabaseEntry { get; set; }
    }
}
