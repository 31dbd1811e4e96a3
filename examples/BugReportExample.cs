using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using BugReportingUtilityModules.Model;
using BugReportingUtilityModules.ViewModel;
using WorkItemService;

namespace Examples
{
    /// <summary>
    /// 013/014 problem report, as the report window's Send does it (the window itself is WPF: 017):
    /// gathers the files (screen capture, computer, controller and scan information), writes Report.txt,
    /// creates the bug in the work-item service (the stand-in of stubs/WorkItemService, at the address of
    /// App.config), builds the zip and attaches the screen capture, a comment and the zip. Arguments: [summary] [files to attach...]
    /// Under Mono the zip is named and created but its files are not added (FileOperations.AddFiles
    /// refers to WPF message-box types).
    /// </summary>
    public static class BugReportExample
    {
        public static void Run(string[] args)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ProgramData")))
            {
                Environment.SetEnvironmentVariable("ProgramData", Path.GetTempPath());
            }

            string format = ConfigurationManager.AppSettings["FunctionsAPIURIFormatLocal"];
            using (WorkItemServiceStandIn service = new WorkItemServiceStandIn(format, Path.Combine(Path.GetTempPath(), "WorkItemService")))
            {
                service.Start();

                FileOperations fileOperations = new FileOperations();
                fileOperations.ConfigureNLog(true);
                fileOperations.SetSystemInformationCollectionProgress(new SystemInformationCollectionProgress());
                fileOperations.StartGatheringFiles(0);
                Report report = new Report(fileOperations)
                {
                    Product = "EVRARIA Scanners",
                    Component = "EVRARIAScan",
                    Summary = args.Length > 0 ? args[0] : "Example problem report",
                    ObservedBehavior = "The head did not lock.",
                    StepsToReproduce = "Lock the head twice.",
                };
                foreach (ArticulatedFilePath attachment in fileOperations.AddAttachment(args.Skip(1).ToArray()))
                {
                    report.Attachments.Add(attachment);
                }

                fileOperations.CreateReportFile(report, false);
                AzureDevOps azureDevOps = AzureDevOps.Instance;
                int bugId = azureDevOps.CreateEntry(report, false, CancellationToken.None);
                fileOperations.CreateZipFile(report, bugId, false);

                // GDI+ (libgdiplus) saved the capture under its backslash path as one file name: MONO_IOMAP does not reach it.
                if (!fileOperations.OriginalCaptureScreenMethodFailed && File.Exists(fileOperations.ScreenCaptureFilePath))
                {
                    azureDevOps.AddAttachment(fileOperations.ScreenCaptureFilePath, bugId, "image/png", "Captured Screen Image", "Screen Capture", CancellationToken.None);
                }

                azureDevOps.AddComment(bugId, $"{report.Attachments.Count} user-attached files.", CancellationToken.None);
                azureDevOps.AddZippedAttachment(report, bugId, "Problem Report Files", CancellationToken.None);

                Console.WriteLine($"Bug {bugId}: {service.Bugs[bugId].Length} bytes of request, {service.Comments.Count} comment(s)");
                foreach (var attachment in service.Attachments)
                {
                    Console.WriteLine($"Attachment of bug {attachment.BugId}: {attachment.FileName} ({attachment.Comment}) kept at {attachment.Path}");
                }
            }
        }
    }
}
