/*
 * Contract for a report launcher: callers set the product, component, attachments and client
 * exception, then call a Create method to open a report window, which ReportWindow then exposes.
 */
using BugReportingUtilityModules.Model;
using System.Collections.Generic;
using System.Windows;

namespace ProblemReport
{
    internal interface IApplicationInterface
    {
        string Product { set; }

        string Component { set; }

        List<string> Attachments { set; }

        ProvidedException ClientException { set; }

        Window ReportWindow { get; }

        void CreateProblemReport(uint existingSyncDomainHandle);

        void CreateExceptionReport(uint existingSyncDomainHandle);

        void CreateDefectReport();

        void CreateUnhandledExceptionReport();
    }
}
