using BugReportingFunctions;
using BugReportingUtilitySharedClasses.JSONDataContracts.Requests;
using BugReportingUtilitySharedClasses.JSONDataContracts.Responses;
using ZenroFen.Model;
using NLog;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace BugReportingUtilityModules.Model
{
  // Represents the state for communication with a server (local or cloud).
  public class AzureDevOps
  {
    // Types of server available
    public enum ServerType
    {
      // We don't know which type of server we are going to access.
      Unknown,

      // Azure Cloud
      AzureDevOpsService
    }

    // Singleton instance.
    private static AzureDevOps instance;

    // The DevOps Server variables and URI construction
    private const string PROGRAMDATASUBPATH = @"EVRARIA Photonics\Problem Reports";
    private const string PROBLEM_REPORTER_CONFIG_FILE_NAME = "BRUAzure.txt";
    private const string ADO_PROTOCOL_STRING = "https";
    private const string ADO_INSTANCE = "dev.azure.com";
    private const string ADO_ORGANIZATION = "EVRARIA-AzureDevOps";
    private const string ADO_PROJECT = "Scanner Software";
    private const string ADO_AREA = "wit";
    private const string ADO_RESOURCE = "workItems";
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    // Azure DevOps connection settings
    public string AzureDevOpsBaseURI { get; private set; }
    public string AzureDevOpsOrganizationalURL { get; private set; }
    public string AzureDevOpsProtocolString { get; private set; }
    public string AzureDevOpsInstance { get; private set; }
    public string AzureDevOpsOrganization { get; private set; }
    private string azureDevOpsTeamProject { get; set; }
    public string AzureDevOpsArea { get; private set; }
    public string AzureDevOpsResource { get; private set; }
    public string AzureDevOpsTeamProjectName { get; private set; }
    public string AzureDevOpsTeamProjectURIComponent { get; private set; }
    public string FunctionsAPIURIFormat { get; private set; } = string.Empty;
    public HttpClient HttpClient { get; private set; }

    // The server type we are interacting with
    public string ServerVersionString { get; private set; }
    private ServerType serverType = ServerType.AzureDevOpsService;

    // Retries
    private static readonly int RETRY_ATTEMPTS = 2;
    private static readonly int RETRY_DELAY_MS = 1000;


    private AzureDevOps()
    {
      // Set the server type to unknown
      this.serverType = ServerType.Unknown;

      // Create HTTP Client
      HttpClient = new HttpClient();
      HttpClient.DefaultRequestHeaders.Add("X-app-name", "BugReportingUtility");
      HttpClient.DefaultRequestHeaders.Add("X-Correlation-Id", "6b4351c3-772f-4844-b850-ab250b76ba39");
      HttpClient.DefaultRequestHeaders.UserAgent.ParseAdd($"EVRARIAScan-BugReportingUtility/X.X.X");
      HttpClient.Timeout = TimeSpan.FromSeconds(300);
      ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

      //The DevOps Server variables and URI construction
      AzureDevOpsProtocolString = ADO_PROTOCOL_STRING;
      AzureDevOpsInstance = ADO_INSTANCE;
      AzureDevOpsOrganization = ADO_ORGANIZATION;
      azureDevOpsTeamProject = ADO_PROJECT;
      AzureDevOpsArea = ADO_AREA;
      AzureDevOpsResource = ADO_RESOURCE;
      String filename = Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), PROGRAMDATASUBPATH, PROBLEM_REPORTER_CONFIG_FILE_NAME);
      if (File.Exists(filename)) {
        try {
          using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read)) {
            using (StreamReader sr = new StreamReader(fs, UTF8Encoding.UTF8, true)) {
              azureDevOpsTeamProject = sr.ReadLine();
            }
          }
        }
        catch (Exception ex) {
          logger.Info("Couldn't open configuration file: " + filename + " even though it exists: Excepion " + ex.Message);
        }
      }

      //Grab and save the config stuff for connecting to FunctionsAPI
      NameValueCollection appSettings = ConfigurationManager.AppSettings;

      if(!Boolean.TryParse(appSettings["UseCloudConnectionFormat"], out bool useCloudFormat)){
        logger.Warn("Couldn't load the UseCloudConnectionFormat as a boolean value. Defaulting to UseCloud = true");
        useCloudFormat = true;
      }

      string _format = useCloudFormat ? "FunctionsAPIURIFormatCloud" : "FunctionsAPIURIFormatLocal";
      FunctionsAPIURIFormat = appSettings[_format];

      if (String.IsNullOrEmpty(FunctionsAPIURIFormat)) {
        logger.Error("No Azure Functions connection string found.");
      }

      AzureDevOpsTeamProjectName = string.IsNullOrEmpty(azureDevOpsTeamProject) ? string.Empty : azureDevOpsTeamProject;
      AzureDevOpsTeamProjectURIComponent = !String.IsNullOrEmpty(azureDevOpsTeamProject) ? "/" + azureDevOpsTeamProject : string.Empty;
      AzureDevOpsOrganizationalURL = AzureDevOpsProtocolString + "://" + AzureDevOpsInstance + "/" + AzureDevOpsOrganization;
      AzureDevOpsBaseURI = AzureDevOpsOrganizationalURL + AzureDevOpsTeamProjectURIComponent + "/_apis";
    }

    // Determine if we can access the Azure DevOps service
    public bool IsDefectManagementSystemAccessible(out ServerType typeOfServer)
    {
      bool isAzureDevOpsServiceServerAccessible = false;

      // Try to access the server as specified in the constructor.
      // Stop when we find an available server.
      switch (this.serverType) {
        case ServerType.Unknown:
          isAzureDevOpsServiceServerAccessible = IsAzureDevOpsServiceAvailable(new AzureDevOpsService(this));
          if (isAzureDevOpsServiceServerAccessible)
            serverType = AzureDevOps.ServerType.AzureDevOpsService;
          break;

        case ServerType.AzureDevOpsService:
          isAzureDevOpsServiceServerAccessible = IsAzureDevOpsServiceAvailable(new AzureDevOpsService(this));
          break;
      }

      // Inform the callee as to the server type
      typeOfServer = serverType;

      // Return true if we have a valid server
      return isAzureDevOpsServiceServerAccessible;
    }

    // IsDefectManagementSystemAccessible Helpers
    private bool IsAzureDevOpsServiceAvailable(IAzureDevOpsService azureDevOpsService)
    {
      bool serverAccessible = false;
      string methodName = "IsAzureDevOpsServiceAvailable";
      try {
        serverAccessible = UtilityMethods.Retry<bool>(
            ct => azureDevOpsService.CheckAvailability(),            
            RETRY_ATTEMPTS,
            RETRY_DELAY_MS,
            $"Azure DevOps CheckAvailability: ({methodName})");
      }
      catch (Exception ex) {
        logger.Error(ex);
      }
      return serverAccessible;
    }

    // Return a client side interface for the server.
    // Basically, put the choice of the subclass to instantiate in one place.
    private IAzureDevOpsService GetServiceInterface([CallerMemberName] string methodName = "")
    {
      switch (serverType) {
        case ServerType.Unknown:
        default:
          return new AzureDevOpsService(this);
      }
    }

    // Replace newlines with an HTML break - Useful for description and other decorated fields
    public static string ReplaceNewLinesWithHTMLBreaks(string description)
    {
      return description.Replace(Environment.NewLine, "<br>");
    }

    // Replace spaces with an HTML non-break - Useful for description and other decorated fields
    public static string ReplaceSpaceWithHTMLSpace(string description)
    {
      return description.Replace(" ", "&nbsp");
    }

    // Create a bug work item in Azure DevOps
    public int CreateEntry(Report report, bool isCrashReport, CancellationToken cancellationToken)
    {
      IAzureDevOpsService azureDevOpsServiceInterface = GetServiceInterface();

      var softwareVersions = report.FileOperations.ComputerEnvironment.SoftwareVersions;
      CreateRequest createRequest = new CreateRequest
      {
        product = report.Product,
        component = report.Component,
        summary = UtilityMethods.AnnotateCrashTitle(report.Summary, isCrashReport),
        StepsToReproduce = ReplaceSpaceWithHTMLSpace(ReplaceNewLinesWithHTMLBreaks(report.StepsToReproduce)),
        ObservedBehavior = ReplaceSpaceWithHTMLSpace(ReplaceNewLinesWithHTMLBreaks(report.ObservedBehavior)),
        CustomerName = report.CustomerName,
        CustomerEmail = report.CustomerEmail,
        CustomerCompany = report.CustomerCompany,
        version = report.Version,
        op_sys = report.Op_sys,
        platform = report.Platform,
        priority = report.Priority,
        severity = report.Severity,
        SystemInfo = report.SystemInfo,        
        SoftwareVersions = report.FileOperations.ComputerEnvironment.SoftwareVersions,
        EVRARIAScanVersion = ComputerEnvironment.FetchFileVersion(softwareVersions, "EVRARIAScan"),
        PriraTorVersion = ComputerEnvironment.FetchFileVersion(softwareVersions, "PriraTor"),
        BugReportingUtilityVersion = ComputerEnvironment.FetchFileVersion(softwareVersions, "BugReportingUtility"),
        ScanPack64Version = ComputerEnvironment.FetchFileVersion(softwareVersions, "ScanPack", true),  // x64
        ScanPack32Version = ComputerEnvironment.FetchFileVersion(softwareVersions, "ScanPack", false), // x86 = Win32
        EVRARIAScanVision_x64Version = ComputerEnvironment.FetchFileVersion(softwareVersions, "EVRARIAScanVision_x64"),
        EVRARIAScanVision_Win32Version = ComputerEnvironment.FetchFileVersion(softwareVersions, "EVRARIAScanVision_Win32"),
        ScanControllerEmulatorVersion = ComputerEnvironment.FetchFileVersion(softwareVersions, "ScanControllerEmulator"),
        ScanControllerUpgradeUtilityVersion = ComputerEnvironment.FetchFileVersion(softwareVersions, "ScanControllerUpgradeUtility"),
        Project = this.AzureDevOpsTeamProjectName
      };
      logger.Info("Creating Bug Report: " + createRequest.summary);
      int bugId = UtilityMethods.Retry<int>(
          ct => azureDevOpsServiceInterface.Create(createRequest, ct),
          RETRY_ATTEMPTS,
          RETRY_DELAY_MS,
          "Azure DevOps Create",
          cancellationToken);
      logger.Info(string.Format("Bug Report Created: {0}: Bug: {1}", createRequest.summary, bugId));

      // Check we can get the same bug id from what just got created.
      var getRequest = new GetRequest(bugId, this.AzureDevOpsTeamProjectName);
      int getId = UtilityMethods.Retry<int>(
          ct => azureDevOpsServiceInterface.GetBugId(getRequest, cancellationToken),
          RETRY_ATTEMPTS,
          RETRY_DELAY_MS,
          "Azure DevOps Get",
          cancellationToken);
      if (getId != bugId)
        throw new Exception("The Bug Id from the Create call does not match that retrieved from Azure DevOps.");

      return bugId;
    }

    // Find the SAS Key
    public string GetSasKey(string blobName, CancellationToken cancellationToken)
    {
      IAzureDevOpsService azureDevOpsServiceInterface = GetServiceInterface();
      GetSasKeyRequest sasKeyRequest = new GetSasKeyRequest(blobName);
      logger.Info("Getting SasKey From the Server.");
      var getSasKeyResponse = UtilityMethods.Retry<GetSasKeyResponse>(
          ct => azureDevOpsServiceInterface.GetSasKey(sasKeyRequest, ct),
          RETRY_ATTEMPTS,
          RETRY_DELAY_MS,
          "Azure DevOps GetSasKey",
          cancellationToken);

      return getSasKeyResponse.SasKey;
    }

    // Add a comment to the given issue.
    public void AddComment(int defectId, string comment, CancellationToken cancellationToken)
    {
      IAzureDevOpsService azureDevOpsService = GetServiceInterface();

      UtilityMethods.RetryVoid(
          ct => azureDevOpsService.AddComment(new AddCommentRequest(defectId, this.AzureDevOpsTeamProjectName, comment), ct),
          RETRY_ATTEMPTS,
          RETRY_DELAY_MS,
          "Azure DevOps Add Comment",
          cancellationToken);
    }

    /// <summary>
    /// Prepends a given header text to an exception's message
    /// </summary>
    /// <param name="headerText">The text to prepend to an exception's message</param>
    /// <param name="ex">The exception then message of which is to be annotated</param>
    /// <param name="maxLevels">The maximum levels of nested exceptions to be displayed (if any)</param>
    /// <returns>The header text followed by the exception details</returns>
    private string ExpandNestedException(string headerText, Exception ex, int maxLevels = 4)
    {
      StringBuilder sb = new StringBuilder(headerText).Append(": ");
      sb.AppendException(ex, maxLevels);
      return sb.ToString().Trim();
    }

    // Add an attachment to a given work item.
    public void AddAttachment(string filePath, int defectId, string mimeContentType, string associatedComment, string hyperlinkDisplayName, CancellationToken cancellationToken)
    {
      IAzureDevOpsService azureDevOpsService = null;
      try {
        var atttachmentRequest = new AddAttachmentRequest(AzureDevOpsTeamProjectName, defectId, filePath, mimeContentType, associatedComment, hyperlinkDisplayName);

        azureDevOpsService = GetServiceInterface();

        logger.Info("Adding Attachment: " + atttachmentRequest.FileName);
        UtilityMethods.RetryVoid(
            ct => azureDevOpsService.AddAttachment(atttachmentRequest, ct),
            RETRY_ATTEMPTS,
            RETRY_DELAY_MS,
            "Azure DevOps/SharePoint Add Attachment",
            cancellationToken);
        logger.Info("Attachment added: " + atttachmentRequest.FileName);
      }
      catch (Exception ex) {
        logger.Error("Exception caught while attempting to add an attachment: " + ExpandNestedException("Add Attachment", ex, 4));
        throw;
      }
    }

    // Attach the given file
    public void AddZippedAttachment(Report report, int defectId, string associatedComment, CancellationToken cancellationToken)
    {
      AddAttachment(report.ReportFileName, defectId, "application/zip", associatedComment, report.HyperlinkDisplayName, cancellationToken);
    }

    public static AzureDevOps Instance
    {
      get
      {
        if (instance == null) {
          instance = new AzureDevOps();
        }
        return instance;
      }
    }
  }
}
