using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using BugReportingUtilityModules.Exceptions;
using BugReportingUtilityModules.Extensions;
using BugReportingUtilityModules.Model;
using BugReportingUtilityModules.ViewModel;
using WorkItemService;
using Xunit;
using ZenroFen.Model;

namespace Tests.BugReporting
{
    // One class: the reports share FileOperations' working directory. ReportViewModel and ReportProcessor
    // can't load here (they hold a WPF Window), so the send path is driven as ReportProcessor drives it.
    public class ReportTests
    {
        private static Report NewReport(out FileOperations fileOperations)
        {
            fileOperations = new FileOperations();
            fileOperations.SetSystemInformationCollectionProgress(new SystemInformationCollectionProgress());
            fileOperations.ComputerEnvironment = new ComputerEnvironment();
            return new Report(fileOperations) { Product = "EVRARIA Scanners", Component = "EVRARIAScan", Summary = "Head does not lock", StepsToReproduce = "Lock it", ObservedBehavior = "Error 5" };
        }

        [Fact]
        public void ZipIsNamedByBugIdAndKindAndHoldsReportAndAttachments()
        {
            string dir = Path.Combine(Path.GetTempPath(), "brtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "a"));
            Directory.CreateDirectory(Path.Combine(dir, "b"));
            File.WriteAllText(Path.Combine(dir, "a", "log.txt"), "a");
            File.WriteAllText(Path.Combine(dir, "b", "log.txt"), "b");

            Report report = NewReport(out FileOperations fileOperations);
            fileOperations.AddAttachment(new[] { Path.Combine(dir, "a", "log.txt"), Path.Combine(dir, "b", "log.txt") });
            Assert.Throws<ExceptionAddingAttachedFile>(() => fileOperations.AddAttachment(new[] { Path.Combine(dir, "a", "log.txt") }));
            fileOperations.CreateReportFile(report, true);
            fileOperations.CreateZipFile(report, 42, true);

            Assert.Matches(@"BugID_0042_\d{8}-\d{6}\.crpt$", report.ReportFileName);
            Assert.True(File.Exists(report.ReportFileName));
            string allFiles = File.ReadAllText(Path.Combine(fileOperations.CurrentDirectory, "AllFiles.txt"));
            Assert.Contains(@"Archive Name: UserAddedAttachments\log.txt", allFiles);
            Assert.Contains(@"Archive Name: UserAddedAttachments\log(1).txt", allFiles);
            Assert.Contains("Archive Name: MissingFiles.txt", allFiles);
            Assert.Contains("Summary:  [CRPT] Head does not lock", File.ReadAllText(Path.Combine(fileOperations.CurrentDirectory, "Report.txt")));
            using (var zip = System.IO.Compression.ZipFile.OpenRead(report.ReportFileName))
            {
                Assert.Contains(zip.Entries, e => e.FullName == @"UserAddedAttachments\log(1).txt");
                Assert.Contains(zip.Entries, e => e.FullName == "Report.txt");
            }

            Report unsent = NewReport(out FileOperations fileOperations2);
            fileOperations2.CreateZipFile(unsent, false);
            Assert.Matches(@"BugID_XXXX_\d{8}-\d{6}\.brpt$", unsent.ReportFileName);
        }

        [Fact]
        public void SentReportCreatesBugWithZipAttachmentAndComment()
        {
            Environment.SetEnvironmentVariable("ProgramData", Path.GetTempPath());
            string format = ConfigurationManager.AppSettings["FunctionsAPIURIFormatLocal"];
            using (WorkItemServiceStandIn service = new WorkItemServiceStandIn(format, Path.Combine(Path.GetTempPath(), "brtest-service-" + Guid.NewGuid().ToString("N"))))
            {
                service.Start();
                AzureDevOps azureDevOps = AzureDevOps.Instance;
                Assert.True(azureDevOps.IsDefectManagementSystemAccessible(out _));

                Report report = NewReport(out FileOperations fileOperations);
                fileOperations.CreateReportFile(report, false);
                int bugId = azureDevOps.CreateEntry(report, false, CancellationToken.None);
                fileOperations.CreateZipFile(report, bugId, false);
                azureDevOps.AddComment(bugId, "The one user-attached file in the attached archive is: log.txt.", CancellationToken.None);
                azureDevOps.AddZippedAttachment(report, bugId, "Problem Report Files", CancellationToken.None);

                Assert.Contains("\"summary\":\"Head does not lock\"", service.Bugs[bugId]);
                Assert.Contains("log.txt", Assert.Single(service.Comments));
                var attachment = Assert.Single(service.Attachments);
                Assert.EndsWith(attachment.FileName, report.ReportFileName);
                Assert.Equal(File.ReadAllBytes(report.ReportFileName), File.ReadAllBytes(attachment.Path));

                // A bug the service does not know: the retries end in the HTTP error.
                Assert.ThrowsAny<Exception>(() => azureDevOps.AddComment(bugId + 100, "x", CancellationToken.None));
            }
        }

        [Fact]
        public void ArgumentsOfTheProgramBecomeTheProvidedException()
        {
            // What App.ApplicationStartup does with its second and third arguments (the App itself is WPF).
            string key = new string('k', 300).TruncateToTwoFiftyFive();
            ProvidedException exception = new ProvidedException(key, "prefix");
            Assert.Equal(255, exception.Message.Length);
            Assert.Equal(key + "\r\nprefix", exception.ToString());
            Assert.Null(((string)null).TruncateToTwoFiftyFive());
            Assert.Equal(255, BugReportingUtilityModules.Model.UtilityMethods.AnnotateCrashTitle(key, true).Length);
            Assert.StartsWith("[CRPT] ", BugReportingUtilityModules.Model.UtilityMethods.AnnotateCrashTitle(key, true));
        }

        [Fact]
        public void LongLinesOfTheReportTextAreBrokenAtSpaces()
        {
            string text = string.Join(" ", Enumerable.Repeat("word", 30)) + "\n" + new string('x', 100);
            string[] lines = text.LimitLineLength(80).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.All(lines, l => Assert.True(l.Length <= 80));
            Assert.Equal(4, lines.Length);
            Assert.Equal("word", lines[1].Split(' ')[0]);
        }
    }
}
