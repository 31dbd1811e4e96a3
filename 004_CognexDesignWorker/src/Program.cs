using CognexIpc;
using Cognex.VisionPro;
using Cognex.VisionPro.Blob;
using Cognex.VisionPro.Blob.Controls;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Caliper.Controls;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.Implementation;
using Cognex.VisionPro.PMAlign;
using Cognex.VisionPro.PMAlign.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Pipes;
using System.Windows.Forms;


namespace CognexDesignWorker
{
	internal class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			var serverName = args.Length > 0 ? args[0] : string.Empty;
			using (var server = PipeTransport.CreateClientPipe(serverName))
			{
				server.Connect();
				HandleServer(server);
			}
		}

		private static void HandleServer(NamedPipeClientStream server)
		{
			Action<PipeStream> handler = null;
			// Get command from IPC interface
			byte[] commandBuffer = PipeTransport.ReadMessage(server);
			string command = PayloadSerializer.DeserializeString(commandBuffer);
			// Forward command to associated handler
			switch (command)
			{
				case "EditPM":
					handler = EditPM;
					break;
				case "EditCaliper":
					handler = EditCaliper;
					break;
				case "EditBlob":
					handler = EditBlob;
					break;
				case "EditFindLine":
					handler = EditFindLine;
					break;
				case "EditFindCircle":
					handler = EditFindCircle;
					break;
				case "EditFindEllipse":  
					handler = EditFindEllipse;
					break;
				case "GetResultBmp":
					handler = GetResultBmp;
					break;
				case "GetTrainingBmp":
					handler = GetTrainingBmp;
					break;
				default:
					PipeTransport.WriteErr(server);
					PipeTransport.WriteStr(server, $"Unknown command '{command}'");
					return;
			}
			PipeTransport.WriteOk(server);
			handler(server);
		}

		// One-off functions for generating bitmaps of vp images. Implemented here, as seperate process, to address a VisionPro issue - 
		// When instantiating calipers on a server thread, the process deadlocks and has to be terminated.
		private static void GetTrainingBmp(PipeStream server)
		{
			CommandRunner.RunHandler(server, (ICogImage image, CogGraphicCollection markupGraphics) =>
			{
				bool success = RenderBitmap(
					image,
					cogDisplay =>
					{
						// The markup & results are provided from the caliper tool, take the graphical representation

						if (markupGraphics is not null)
						{
							foreach (ICogGraphic graphic in markupGraphics)
							{
								cogDisplay.StaticGraphics.Add(graphic, "markup");
							}
						}
					},
					out var outputBmp,
					out var exception);

                if (exception is not null)
				{
					throw exception;
				}

                return outputBmp;
			});
		}

		private static void GetResultBmp(PipeStream server)
		{
			CommandRunner.RunHandler(server, (ICogImage image, CogCompositeShape results) =>
			{
				bool success = RenderBitmap(
					image,
					cogDisplay =>
					{
						// The markup & results are provided from the caliper tool, take the graphical representation
						if (results is not null)
						{
							cogDisplay.InteractiveGraphics.Add(results, "markup", false);
						}
					},
					out var outputBmp,
					out var exception);

				if (exception is not null)
				{
					throw exception;
				}

				return outputBmp; 
			});
		}

		private static bool RenderBitmap(
			ICogImage cogImage,
			Action<CogDisplay> addGraphics,
			out Bitmap outputBmp,
			out Exception exception)
		{
			exception = null;
			outputBmp = null;

			try
			{
				using (var form = new Form())
				{
					using (var cogDisplay = new CogDisplay())
					{
						cogDisplay.Dock = DockStyle.None;
						cogDisplay.Size = new Size(cogImage.Width, cogImage.Height);

						form.Controls.Add(cogDisplay);
						form.Show();
						cogDisplay.CreateControl();

						cogDisplay.Image = cogImage;
						addGraphics(cogDisplay);

						// Render off screen, out of the way
						form.FormBorderStyle = FormBorderStyle.FixedDialog;
						form.StartPosition = FormStartPosition.Manual;
						form.Location = GetOffscreenLocation();
						// Make the form's client area exactly the image size
						int borderWidth = form.Width - form.ClientSize.Width;
						int borderHeight = form.Height - form.ClientSize.Height;
						form.ClientSize = new Size(cogImage.Width, cogImage.Height);
						form.Size = new Size(cogImage.Width + borderWidth, cogImage.Height + borderHeight);

						using (var contentBitmap = cogDisplay.CreateContentBitmap(CogDisplayContentBitmapConstants.Image, null, 0))
						{
							outputBmp = new Bitmap(contentBitmap);
						}

						form.Close();
					}
				}
			}
			catch (Exception ex)
			{
				exception = ex;
			}

			return exception is null;
		}

		/// <summary>
		/// Return an off screen location based on the bounds of all display screens( Monitors ). 
		/// A 1000 pixel offset is added beyond the bottom-right corner of the combined screen area.
		/// </summary>
		private static Point GetOffscreenLocation()
		{ 
			// Start with an empty rectangle and union-in each screen's bounds
			var combined = Rectangle.Empty;
			foreach (var screen in Screen.AllScreens)
			{
				combined = Rectangle.Union(combined, screen.Bounds);
			}
			// Offscreen location beyond the bottom-right of all monitors
			return new Point(
				combined.Right + 1000, combined.Bottom + 1000);
		}

		private static void EditPM(PipeStream server)
		{
			EditTool<CogPMAlignTool, CogPMAlignEditV2>( server, ( ctrl, t ) => ctrl.Subject = t );
		}

		private static void EditCaliper(PipeStream server)
		{
			EditTool<CogCaliperTool, CogCaliperEditV2>(server, (ctrl, t) => ctrl.Subject = t  );
		}

		private static void EditBlob(PipeStream server)
		{
			EditTool<CogBlobTool, CogBlobEditV2>(server, (ctrl, t) => ctrl.Subject = t );
		}

		private static void EditFindLine(PipeStream server)
		{
			EditTool<CogFindLineTool, CogFindLineEditV2>( server, ( ctrl, t ) => ctrl.Subject = t );
		}

		private static void EditFindCircle(PipeStream server)
		{
			EditTool<CogFindCircleTool, CogFindCircleEditV2>( server, ( ctrl, t ) => ctrl.Subject = t );
		}

		private static void EditFindEllipse(PipeStream server)
		{
			EditTool<CogFindEllipseTool, CogFindEllipseEditV2>( server, ( ctrl, t ) => ctrl.Subject = t );
		}


		/// <summary>
		/// Scaffolding function.
		/// Creates an editor control, displays it in a dialog box to edit and returns the same tool.
		/// Controls are created as needed per edit request.
		/// </summary>
		private static void EditTool<TTool, TEditor>(PipeStream server, Action<TEditor, TTool> setSubject )
			where TTool : CogToolBase
			where TEditor : CogToolEditControlBaseV2, new()
		{
			CommandRunner.RunHandler(server, (TTool tool) =>
			{
				using (Form form = CreateParentForm())
				using (TEditor ctrl = CreateCognexControl<TTool, TEditor>(tool, setSubject))
				{
					form.Text = GetToolDisplayName(typeof(TTool));
					form.Controls.Add(ctrl);
					form.ShowDialog();
					// Set subject to null and detach the control before it is disposed
					setSubject(ctrl, default);
					form.Controls.Clear();
				}
				return tool;
			});
		}
		private static string GetToolDisplayName(Type toolType)
		{
			if (toolType == typeof(CogPMAlignTool))
				return "PatMax";
			if (toolType == typeof(CogCaliperTool))
				return "Caliper";
			if (toolType == typeof(CogBlobTool))
				return "Blob";
			if (toolType == typeof(CogFindLineTool))
				return "Edge Segment";
			if (toolType == typeof(CogFindCircleTool))
				return "Circle";
			if (toolType == typeof(CogFindEllipseTool))
				return "Ellipse";

			// Fallback: simple name if we don't have a special case (safe default)
			return toolType.Name;
		}

		/// <summary>Scaffolding function. Creates a parent window dialog programatically.</summary>
		private static Form CreateParentForm()
		{ 
			var form = new Form();
			Rectangle workArea = Screen.PrimaryScreen.WorkingArea;
			form.Width = (int)(workArea.Width * 0.9);
			form.Height = (int)(workArea.Height * 0.9);
			form.StartPosition = FormStartPosition.CenterScreen;
			return form;
		}

		/// <summary>Scaffolding function. Creates a Cognex UI control programatically.</summary>
		private static TControl CreateCognexControl<TTool, TControl>(TTool cogTool, Action<TControl, TTool> setSubject )
			where TTool : CogToolBase
			where TControl : CogToolEditControlBaseV2, new()
		{
			var cogControl = new TControl();

			// Standard Cognex initialization pattern
			(cogControl as ISupportInitialize).BeginInit();
			cogControl.Dock = DockStyle.Fill;
			cogControl.SuspendElectricRuns = false;
			// Don't let the control create a tool of its own.
			cogControl.AutoCreateTool = false;
			setSubject(cogControl, cogTool);
			(cogControl as ISupportInitialize).EndInit();

			cogControl.Dock = DockStyle.Fill;
			DisableAcceptThreshold((Control)cogControl);
			// Hack for ellipse tool
			if (cogControl is CogFindEllipseEditV2)
			{
				ConfigureEllipseEditV2(cogControl);
			}
			return cogControl;
		}

		// Unfortunate hack,  the underlying control crashes if an out of bounds expected orientation is received
		// IOTOW, handle it in the IPC client.
		private static void ConfigureEllipseEditV2<TControl>(TControl cogControl) where TControl : CogToolEditControlBaseV2, new()
		{
			CogNumericUpDown numExpectedOrientation = FindControlByName(cogControl, "numExpectedOrientation") as CogNumericUpDown;
			if (numExpectedOrientation == null)
				return;

			numExpectedOrientation.HideSpinnersAlways = true;
			numExpectedOrientation.ReadOnly = true;

			Control txtValue = FindControlByName(numExpectedOrientation, "txtValue");
			if (txtValue != null)
			{
				// Handle a single key press or hitting arrow keys.
				txtValue.KeyPress += (sender, e) =>
				{
					e.Handled = true;
				};
			}

			CogEllipticalArcEditV2 arcEditor = FindControlByName(cogControl, "ctrlExpectedEllipticalArc") as CogEllipticalArcEditV2;
			if (arcEditor == null)
				return;

			CogEllipticalArc subject = arcEditor.Subject;
			if (subject == null)
				return;

			// Because EditListV2 doesn't set the editors subject until it's parent is a valid window,
			// hook the parent change event when it becomes a valid window.
			bool formHooked = false;
			cogControl.ParentChanged += (sender, e) =>
			{
				if (formHooked)
					return;

				Form form = cogControl.FindForm();
				if (form == null)
					return;

				formHooked = true;

				form.Shown += (s, ea) =>
				{
					// The CogNumericUpDown defaults to degrees; its suffix "deg" is a local label with no
					// back-link to the degrees/radians toggle, so toggle it here ourselves
					CogDegRadButton degButton = FindControlByName(cogControl, "btnDegree") as CogDegRadButton;
					if (degButton != null)
					{	
						if (string.Equals(degButton.Text, "deg", StringComparison.OrdinalIgnoreCase))
						{
							degButton.PerformClick();
						}
						degButton.Enabled = false;
					}

					SyncRotationToExpectedOrientation(subject, numExpectedOrientation);
				};
			};

			// Keep the expected orientation in sync with the arc's rotation.
			subject.Changed += (sender, e) => SyncRotationToExpectedOrientation(subject, numExpectedOrientation);
		}

		/// <summary>
		/// Mirrors the arc's Rotation onto the Expected Orientation's value. A negative rotation
		/// is shifted by 2*pi so the value stays non-negative.
		/// </summary>
		private static void SyncRotationToExpectedOrientation(CogEllipticalArc subject, CogNumericUpDown numExpectedOrientation)
		{
			double rotation = subject.Rotation;
			if (rotation < 0.0)
			{
				rotation += System.Math.PI * 2.0;
			}
			numExpectedOrientation.Value = rotation;
		}

		/// <summary>
		/// Scaffolding function - disables the accept threshold label and numeric of the editor.
		/// </summary>
		private static void DisableAcceptThreshold(Control pmControl)
		{
			// Label and numeric beside "Score Thres" - Cognex uses "AcceptThreshold" for Score Threshold
			foreach (string name in new[] { "lblLeftAcceptThreshold", "numAcceptThreshold" })
			{
				Control ctrl = FindControlByName(pmControl, name);
				if (ctrl != null)
					ctrl.Enabled = false;
			}
		}

		/// <summary>
		/// Scaffolding for control retrieval - recursively checks all child controls for a match. 
		/// </summary>
		public static Control FindControlByName(Control parent, string name)
		{
			if (parent == null)
				return null;

			if (parent.Name.Equals(name))
				return parent;

			foreach (Control child in parent.Controls)
			{
				Control result = FindControlByName(child, name);
				if (result != null)
					return result;
			}

			return null;
		}
	}
}
