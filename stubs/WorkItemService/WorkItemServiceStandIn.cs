// Stands in for the work-item service the problem reports are sent to (013's AzureDevOpsService calls it):
// a small HTTP server on this machine that answers Availability, Create, Get, AddComment, AddAttachment and
// GetSasKey at the address made from the functions API URI format of the settings, and keeps what it is sent:
// bugs and comments in memory, attachments as files in a folder. Started by the tests and the example.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace WorkItemService
{
    public class WorkItemServiceStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string attachmentFolder;
        private int nextId = 1;

        /// <summary>The created bugs: id and the request (JSON) that created it.</summary>
        public Dictionary<int, string> Bugs { get; } = new Dictionary<int, string>();

        /// <summary>The comments (JSON requests) in the order received.</summary>
        public List<string> Comments { get; } = new List<string>();

        /// <summary>The attachments received: bug id, file name, comment, path of the kept copy.</summary>
        public List<(int BugId, string FileName, string Comment, string Path)> Attachments { get; } = new List<(int, string, string, string)>();

        /// <param name="uriFormat">The functions API URI format, e.g. http://127.0.0.1:7071/api/{0}</param>
        /// <param name="attachmentFolder">Where received attachments are kept.</param>
        public WorkItemServiceStandIn(string uriFormat, string attachmentFolder)
        {
            this.attachmentFolder = attachmentFolder;
            listener.Prefixes.Add(uriFormat.Substring(0, uriFormat.IndexOf("{0}")));
        }

        public void Start()
        {
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Answer(context);
                }
            });
        }

        private void Answer(HttpListenerContext context)
        {
            int status = 200;
            string text;
            try
            {
                HttpListenerRequest request = context.Request;
                string function = request.Url.Segments[request.Url.Segments.Length - 1];
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                lock (Bugs)
                {
                    text = Handle(function, request, body, ref status);
                }
            }
            catch (Exception e)
            {
                status = 500;
                text = e.Message;
            }
            byte[] answer = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        private string Handle(string function, HttpListenerRequest request, byte[] body, ref int status)
        {
            string json = Encoding.UTF8.GetString(body);
            switch (function)
            {
                case "Availability":
                    return "OK";
                case "Create":
                    Bugs.Add(nextId, json);
                    return "Id:" + nextId++;
                case "Get":
                    int id = int.Parse(request.QueryString["id"]);
                    if (!Bugs.ContainsKey(id))
                    {
                        status = 404;
                        return "No such bug";
                    }
                    return "Id:" + id;
                case "AddComment":
                    if (!Bugs.ContainsKey(int.Parse(Regex.Match(json, "\"Id\":(\\d+)").Groups[1].Value)))
                    {
                        status = 404;
                        return "No such bug";
                    }
                    Comments.Add(json);
                    return json;
                case "AddAttachment":
                    int bugId = int.Parse(request.QueryString["id"]);
                    if (!Bugs.ContainsKey(bugId))
                    {
                        status = 404;
                        return "No such bug";
                    }
                    string fileName = Path.GetFileName(request.QueryString["fileName"]);
                    string folder = Path.Combine(attachmentFolder, bugId.ToString());
                    Directory.CreateDirectory(folder);
                    string path = Path.Combine(folder, fileName);
                    File.WriteAllBytes(path, body);
                    Attachments.Add((bugId, fileName, request.QueryString["comment"], path));
                    return "Id:" + Guid.NewGuid();
                case "GetSasKey":
                    return "sas-" + Guid.NewGuid().ToString("N");
                default:
                    status = 404;
                    return "Unknown function " + function;
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
