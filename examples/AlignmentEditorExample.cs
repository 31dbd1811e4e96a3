using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.UIControls;
using PriraTor.EVRARIACommon.Factories;

namespace Examples
{
    /// <summary>
    /// 006 alignment UI: opens the AlignmentObjectEditor on an alignment object built from an image file
    /// (`[image]`, or an edge drawn here): a file sensor and an edge detector.
    /// The user's part is played by a timer: it presses Run and prints the status and the result, opens
    /// the component editor of the first sensor (its edit cell), the database settings and the export
    /// form, printing what each shows, and closes them and the editor (`--stay` leaves the editor open).
    /// </summary>
    public static class AlignmentEditorExample
    {
        public static void Run(string[] args)
        {
            bool stay = args.Contains("--stay");
            string file = args.FirstOrDefault(a => a != "--stay") ?? SampleImage();

            // The host's configuration: a 100 x 100 px camera seeing 10 x 10 mm, one transform slot.
            DataInterface.Instance.Initialize(new AOConfiguration
            {
                CameraProperties = new CameraProperties { Pixels = new SizeF(100, 100), FOV = new SizeF(10, 10) },
                ScannerProperties = new ScannerProperties(),
                Transforms = new[] { new BindableTransform { Name = "Part", Index = 0 } }
            }, "ZALMETO", "EVRARIAScan");

            var ao = new AlignmentObject("Part alignment") { DestinationTransform = 0 };
            var sensor = (SensorFile)Factory.Construct(AlignmentComponentTools.SensorFile, "Part image");
            sensor.FileName = file;
            var detector = (DetectorEdge)Factory.Construct(AlignmentComponentTools.DetectorEdge, "Edge");
            ao.AddComponent(sensor);
            ao.AddComponent(detector);
            detector.RegisterInputComponent(sensor);
            // the host has run its alignment objects before the user edits one (the run makes the object
            // the components' parent, which the editor checks the inputs by)
            ao.ExecutePrimaryAsync(true).GetAwaiter().GetResult();
            Console.WriteLine("first run: " + ao.AlignmentStatus);

            var editor = new AlignmentObjectEditor(ao);
            if (!stay)
                Script(editor);
            Application.Run(editor);
        }

        /// <summary>
        /// The user's clicks, one step per timer tick; a modal form opened by a click is printed and closed
        /// on the next tick
        /// </summary>
        private static void Script(AlignmentObjectEditor editor)
        {
            var steps = new Queue<Action>();
            steps.Enqueue(() => Print(editor));
            steps.Enqueue(() => Find<Button>(editor, "runButton").PerformClick());
            steps.Enqueue(() =>
            {
                Console.WriteLine("status: " + Find<Label>(editor, "statusLabel").Text);
                var results = Find<DataGridView>(editor, "resultsGrid");
                foreach (DataGridViewRow row in results.Rows)
                    Console.WriteLine("result: " + string.Join(" ", row.Cells.Cast<DataGridViewCell>().Select(c => c.Value)));
                foreach (var component in editor.AlignmentObject.Sensors.Cast<PriraTor.AlignmentObjects.Components.AlignmentComponent>().Concat(editor.AlignmentObject.Detectors))
                    Console.WriteLine("{0}: {1} {2}", component.Name, component.AlignmentComponentStatus, component.ComponentResults?.ErrorMessage ?? component.CaughtException?.Message);
            });
            steps.Enqueue(() => Click(Find<DataGridView>(editor, "sensorsGrid"), "editColumn1"));
            steps.Enqueue(() => Click(Find<DataGridView>(editor, "detectorsGrid"), "editColumn3"));
            steps.Enqueue(() =>
            {
                var metrics = Find<DataGridView>(editor, "metricsGrid");
                var details = new DataGridViewCellEventArgs(metrics.Columns["detailsColumn"].Index, 0);
                typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(metrics, new object[] { details });
            });
            steps.Enqueue(() => Find<Button>(editor, "btn_viewComposite").PerformClick());
            steps.Enqueue(() => Find<Button>(editor, "addSensorBtn").PerformClick());
            // the new detector is a Cognex one: behind the Cognex licence and installation checks
            steps.Enqueue(() => Find<Button>(editor, "addDetectorBtn").PerformClick());
            steps.Enqueue(() => Console.WriteLine("sensors: " + string.Join(", ", editor.AlignmentObject.Sensors.Select(c => c.Name))
                + "; detectors: " + string.Join(", ", editor.AlignmentObject.Detectors.Select(c => c.Name))));
            steps.Enqueue(() => typeof(AlignmentObjectEditor).GetMethod("ShowImageDatabaseSettingsDialog", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, null));
            steps.Enqueue(() => new PriraTor.AlignmentObjects.ImageDatabase.ExportDatabaseForm().ShowDialog(editor));
            steps.Enqueue(() => Find<Button>(editor, "closeButton").PerformClick());
            steps.Enqueue(() => editor.Close());

            var timer = new Timer { Interval = 1500 };
            Form shown = null;
            timer.Tick += (s, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != editor && f.Visible);
                if (modal != null)
                {
                    if (modal != shown)
                    {
                        shown = modal;
                        Print(modal);
                        return;
                    }

                    modal.Close();
                    return;
                }

                // a run in progress keeps the Run button disabled
                if (!Find<Button>(editor, "runButton").Enabled)
                    return;

                if (steps.Count == 0)
                {
                    timer.Stop();
                    return;
                }

                // run the step from the message loop: a modal form it opens then gets the next ticks
                editor.BeginInvoke(steps.Dequeue());
            };
            timer.Start();
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).First();
        }

        /// <summary>
        /// A mouse press on the first row's cell of the column, as the user makes it
        /// </summary>
        private static void Click(DataGridView grid, string column)
        {
            Rectangle cell = grid.GetCellDisplayRectangle(grid.Columns[column].Index, 0, false);
            var press = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { press });
        }

        private static void Print(Form form)
        {
            Console.WriteLine("form '{0}' {1}", form.Text, form.Size);
            foreach (Control c in All(form).Where(c => c.Visible && (c is Label && c.Text.Length > 0
                || !string.IsNullOrEmpty(c.Name) && (c is ButtonBase || c is GroupBox || c is DataGridView || c is PropertyGrid))))
                Console.WriteLine("  {0} '{1}' {2}", c.Name, c.Text, c.Bounds);
        }

        private static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control k in All(c))
                    yield return k;
            }
        }

        /// <summary>
        /// A part image: a dark/bright edge 1 mm right of the centre
        /// </summary>
        private static string SampleImage()
        {
            string file = Path.Combine(Path.GetTempPath(), "alignment-editor-edge.png");
            using (var bmp = new Bitmap(100, 100))
            {
                for (int y = 0; y < 100; y++)
                    for (int x = 0; x < 100; x++)
                        bmp.SetPixel(x, y, x < 60 ? Color.Black : Color.White);
                bmp.Save(file);
            }

            return file;
        }
    }
}
