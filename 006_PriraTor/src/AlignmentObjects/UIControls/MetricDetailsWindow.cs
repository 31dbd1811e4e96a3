using PriraTor.AlignmentObjects.HelperClasses;
using System;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.UIControls
{
    /// <summary>
    /// All metrics of an alignment object's runs: the computed metric of each axis (a ticked one is a
    /// favourite, shown as a column of the editor's metrics table) and the runs themselves
    /// </summary>
    public class MetricDetailsWindow : Form
    {
        private readonly DataGridView metricsGrid;
        private readonly DataGridView runsGrid;

        public MetricDetailsWindow()
        {
            Text = "Metric Details";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(760, 560);

            metricsGrid = new DataGridView
            {
                Name = "metricsGrid",
                Dock = DockStyle.Top,
                Height = 260,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            metricsGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "metricColumn", HeaderText = "Metric", ReadOnly = true });
            metricsGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "valueColumn", HeaderText = "Value", ReadOnly = true });
            metricsGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "favoriteColumn", HeaderText = "Favorite" });
            metricsGrid.CellValueChanged += MetricsGrid_CellValueChanged;
            metricsGrid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (metricsGrid.IsCurrentCellDirty)
                {
                    metricsGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };

            runsGrid = new DataGridView
            {
                Name = "runsGrid",
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            foreach (string header in new[] { "Run", "Timestamp", "Time[ms]", "X[mm]", "Y[mm]", "Z[mm]", "RX[°]", "RY[°]", "RZ[°]", "Displacement[mm]", "Result" })
            {
                runsGrid.Columns.Add(header, header);
            }

            Controls.Add(runsGrid);
            Controls.Add(metricsGrid);
            Load += MetricDetailsWindow_Load;
        }

        /// <summary>
        /// Alignment object whose runs are shown
        /// </summary>
        public AlignmentObject AlignmentObject { get; set; }

        private void MetricDetailsWindow_Load(object sender, EventArgs e)
        {
            if (AlignmentObject == null)
            {
                return;
            }

            Text = AlignmentObject.Name + " - Metric Details";
            var runs = AlignmentObject.PastRuns;
            var axes = MetricAnalysisHelper.GetAxes();

            foreach (MetricType metricType in Enum.GetValues(typeof(MetricType)))
            {
                foreach (var axis in axes)
                {
                    string name = $"{metricType}({axis.Name})";
                    string value = "0";
                    if (runs.Count > 0)
                    {
                        double[] values = MetricAnalysisHelper.GetValues(runs, axis.Selector);
                        double result;
                        switch (metricType)
                        {
                            case MetricType.Avg: result = MetricAnalysisHelper.Avg(values); break;
                            case MetricType.Min: result = MetricAnalysisHelper.Min(values); break;
                            case MetricType.Max: result = MetricAnalysisHelper.Max(values); break;
                            case MetricType.StdDev:
                            default: result = MetricAnalysisHelper.StdDev(values); break;
                        }

                        value = result.ToString("F3");
                    }

                    metricsGrid.Rows.Add(name, value, AlignmentObject.FavoriteMetrics.ContainsKey(name));
                }
            }

            for (int i = 0; i < runs.Count; i++)
            {
                RunData run = runs[i];
                object result = i < AlignmentObject.PastRunsResults.Count ? (object)AlignmentObject.PastRunsResults[i] : string.Empty;
                runsGrid.Rows.Add(run.RunId, run.Timestamp, run.ExecutionTime,
                    run.X.ToString("F3"), run.Y.ToString("F3"), run.Z.ToString("F3"),
                    run.RX.ToString("F3"), run.RY.ToString("F3"), run.RZ.ToString("F3"),
                    run.Displacement.ToString("F3"), result);
            }
        }

        /// <summary>
        /// A ticked metric becomes a favourite of the alignment object, an unticked one stops being one
        /// </summary>
        private void MetricsGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (AlignmentObject == null || e.RowIndex < 0 || metricsGrid.Columns[e.ColumnIndex].Name != "favoriteColumn")
            {
                return;
            }

            DataGridViewRow row = metricsGrid.Rows[e.RowIndex];
            string name = (string)row.Cells["metricColumn"].Value;
            if (true.Equals(row.Cells["favoriteColumn"].Value))
            {
                AlignmentObject.FavoriteMetrics[name] = (string)row.Cells["valueColumn"].Value;
            }
            else
            {
                AlignmentObject.FavoriteMetrics.Remove(name);
            }
        }
    }
}
