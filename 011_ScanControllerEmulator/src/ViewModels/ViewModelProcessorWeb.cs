/*
 * Answers one HTTP GET per accepted socket by sending canned text, files or generated directory
 * listings. The constructor starts a background task that reads from the socket until the first
 * line-feed byte, takes the method and path from the request line and passes the path to
 * ProcessRequest. ProcessRequest records the request time, matches a set of fixed paths and sends
 * anything else to ProcessFolderContentsRequest, which serves files or folders under
 * DataRootFolder's www\Pages folder. Each response is the status line from SendHeader, then the
 * Content-Type line and blank lines from SendContentDescription, then the body; the socket is
 * closed at the end. The syslog route expands '$!Name$' tokens in a template file through
 * systemLogTokens, and its Timestamp token reads the recorded requestTime.
 */
using ScanControllerEmulator.Extensions;
using Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ScanControllerEmulator.ViewModels
{
    /// <summary>
    /// View Model Web Support
    /// </summary>
    public class ViewModelProcessorWeb : ViewModelProcessorRoot
    {
        /// <summary>
        /// Title Index for edit
        /// </summary>
        private const int titleIndex = 3;

        /// <summary>
        /// Header Index for edit
        /// </summary>
        private const int headerIndex = 20;

        /// <summary>
        /// Request time received from the request.
        /// </summary>
        private DateTime requestTime;

        #region Content Description Emission CRLF Control

        /// <summary>
        /// Minimum of one carriage return to separate header from content
        /// </summary>
        private const int contentDescriptionMinimumCarriageReturnsToAppend = 1;

        /// <summary>
        /// Minimum of a single carriage return to separate header from content
        /// </summary>
        private const int contentDescriptionSendFileLineFilteredContentsCarriageReturnsToAppend = 1;

        #endregion

        #region Directory Listing and Suffixing

        /// <summary>
        /// Directory Listing Preamble
        /// </summary>
        private string[] directoryListingPreamble = new string[]
        {
            @"<!DOCTYPE html>",
            @"<html>",
            @"<head>",
            @"<title>Index of /cgi-bin/</title>",
            @"<style type=""text/css"">",
            @"a, a:active {text-decoration: none; color: blue;}",
            @"a:visited {color: #48468F;}",
            @"a:hover, a:focus {text-decoration: underline; color: red;}",
            @"body {background-color: #F5F5F5;}",
            @"h2 {margin-bottom: 12px;}",
            @"table {margin-left: 12px;}",
            @"th, td { font: 90% monospace; text-align: left;}",
            @"th { font-weight: bold; padding-right: 14px; padding-bottom: 3px;}",
            @"td {padding-right: 14px;}",
            @"td.s, th.s {text-align: right;}",
            @"div.list { background-color: white; border-top: 1px solid #646464; border-bottom: 1px solid #646464; padding-top: 10px; padding-bottom: 14px;}",
            @"div.foot { font: 90% monospace; color: #787878; padding-top: 4px;}",
            @"</style>",
            @"</head>",
            @"<body>",
            @"<h2>Index of /cgi-bin/</h2>",
            @"<div class=""list"">",
            @"<table summary = ""Directory Listing"" cellpadding=""0"" cellspacing=""0"">",
            @"<thead><tr><th class=""n"">Name</th><th class=""m"">Last Modified</th><th class=""s"">Size</th><th class=""t"">Type</th></tr></thead>",
            @"<tbody>",
            @"<tr class=""d""><td class=""n""><a href=""../"">..</a>/</td><td class=""m"">&nbsp;</td><td class=""s"">- &nbsp;</td><td class=""t"">Directory</td></tr>"
        };

        /// <summary>
        /// Directory Listing Postamble
        /// </summary>
        private string[] directoryListingPostamble = new string[]
        {
            @"</tbody>",
            "</table>",
            "</div>",
            "<div class=\"foot\">lighttpd/1.4.45</div>",
            "",
            "<script type = \"text/javascript\" >",
            "// <!--",
            "",
            "var click_column;",
            "var name_column = 0;",
            "        var date_column = 1;",
            "        var size_column = 2;",
            "        var type_column = 3;",
            "        var prev_span = null;",
            "",
            "if (typeof(String.prototype.localeCompare) === 'undefined') {",
            " String.prototype.localeCompare = function(str, locale, options)",
            @"        {",
            @"            return ((this == str) ? 0 : ((this > str) ? 1 : -1));",
            @"        };",
            "    }",
            "",
            "if (typeof(String.prototype.toLocaleUpperCase) === 'undefined') {",
            " String.prototype.toLocaleUpperCase = function()",
            "    {",
            "        return this.toUpperCase();",
            "    };",
            "}",
            "",
            "function get_inner_text(el)",
            @"{",
            "    if ((typeof el == 'string') || (typeof el == 'undefined'))",
            "        return el;",
            "    if (el.innerText)",
            "        return el.innerText;",
            "    else",
            "    {",
            "        var str = \"\";",
            "        var cs = el.childNodes;",
            "        var l = cs.length;",
            "        for (i = 0; i < l; i++)",
            "        {",
            "            if (cs[i].nodeType == 1) str += get_inner_text(cs[i]);",
            "            else if (cs[i].nodeType == 3) str += cs[i].nodeValue;",
            "        }",
            "    }",
            "    return str;",
            @"}",
            "",
            "function isdigit(c)",
            "{",
            "    return (c >= '0' && c <= '9');",
            @"}",
            "",
            "function unit_multiplier(unit)",
            "{",
            "    return (unit == 'K') ? 1000",
            "         : (unit == 'M') ? 1000000",
            "         : (unit == 'G') ? 1000000000",
            "         : (unit == 'T') ? 1000000000000",
            "         : (unit == 'P') ? 1000000000000000",
            "         : (unit == 'E') ? 1000000000000000000 : 1;",
            @"}",
            "",
            "function sortfn_then_by_name(a, b, sort_column)",
            "{",
            "    if (sort_column == name_column || sort_column == type_column)",
            "    {",
            "        var ad = (a.cells[type_column].innerHTML === 'Directory');",
            "        var bd = (b.cells[type_column].innerHTML === 'Directory');",
            "        if (ad != bd) return (ad ? -1 : 1);",
            "    }",
            "    var at = get_inner_text(a.cells[sort_column]);",
            "    var bt = get_inner_text(b.cells[sort_column]);",
            "    var cmp;",
            "    if (a.cells[sort_column].className == 'int')",
            "    {",
            @"        cmp = parseInt(at) - parseInt(bt);",
            "    }",
            "    else if (sort_column == date_column)",
            "    {",
            @"        cmp = Date.parse(at.replace(/ -/ g, '/'))",
            "            - Date.parse(bt.replace(/ -/ g, '/'));",
            "        var ad = isdigit(at.substr(0, 1));",
            "        var bd = isdigit(bt.substr(0, 1));",
            "        if (ad != bd) return (!ad ? -1 : 1);",
            "    }",
            "    else if (sort_column == size_column)",
            "    {",
            "        var ai = parseInt(at, 10) * unit_multiplier(at.substr(-1, 1));",
            "        var bi = parseInt(bt, 10) * unit_multiplier(bt.substr(-1, 1));",
            @"        if (at.substr(0, 1) == '-') ai = -1;",
            @"        if (bt.substr(0, 1) == '-') bi = -1;",
            @"        cmp = ai - bi;",
            "    }",
            "    else",
            "    {",
            @"        cmp = at.toLocaleUpperCase().localeCompare(bt.toLocaleUpperCase());",
            "        if (0 != cmp) return cmp;",
            "        cmp = at.localeCompare(bt);",
            "    }",
            "    if (0 != cmp || sort_column == name_column) return cmp;",
            "    return sortfn_then_by_name(a, b, name_column);",
            "}",
            "",
            "function sortfn(a, b)",
            "{",
            "    return sortfn_then_by_name(a, b, click_column);",
            "}",
            "",
            "function resort(lnk)",
            "{",
            "    var span = lnk.childNodes[1];",
            "    var table = lnk.parentNode.parentNode.parentNode.parentNode;",
            "    var rows = new Array();",
            "    for (j = 1; j < table.rows.length; j++)",
            "        rows[j - 1] = table.rows[j];",
            "    click_column = lnk.parentNode.cellIndex;",
            "    rows.sort(sortfn);",
            "",
            "    if (prev_span != null) prev_span.innerHTML = '';",
            "    if (span.getAttribute('sortdir') == 'down')",
            "    {",
            @"        span.innerHTML = '&uarr;';",
            "        span.setAttribute('sortdir', 'up');",
            "        rows.reverse();",
            "    }",
            "    else",
            "    {",
            @"        span.innerHTML = '&darr;';",
            "        span.setAttribute('sortdir', 'down');",
            "    }",
            "    for (i = 0; i < rows.length; i++)",
            "        table.tBodies[0].appendChild(rows[i]);",
            "    prev_span = span;",
            "}",
            "",
            "function init_sort(init_sort_column, ascending)",
            "{",
            "    var tables = document.getElementsByTagName(\"table\");",
            "    for (var i = 0; i < tables.length; i++)",
            "    {",
            "        var table = tables[i];",
            "        //var c = table.getAttribute(\"class\")",
            "        //if (-1 != c.split(\" \").indexOf(\"sort\")) {",
            "        var row = table.rows[0].cells;",
            "        for (var j = 0; j < row.length; j++)",
            "        {",
            "            var n = row[j];",
            "            if (n.childNodes.length == 1 && n.childNodes[0].nodeType == 3)",
            "            {",
            @"                var link = document.createElement(""a"");",
            @"                var title = n.childNodes[0].nodeValue.replace(/:$/, """");",
            "link.appendChild(document.createTextNode(title));",
            @"link.setAttribute(""href"", ""#"");",
            @"link.setAttribute(""class"", ""sortheader"");",
            @"link.setAttribute(""onclick"", ""resort(this);return false;"");",
            @"var arrow = document.createElement(""span"");",
            @"arrow.setAttribute(""class"", ""sortarrow"");",
            @"arrow.appendChild(document.createTextNode("":""));",
            @"link.appendChild(arrow)",
            "     n.replaceChild(link, n.firstChild);",
            "    }",
            "   }",
            "   var lnk = row[init_sort_column].firstChild;",
            @"if (ascending)",
            "{",
            @"    var span = lnk.childNodes[1];",
            @"    span.setAttribute('sortdir', 'down');",
            "}",
            "resort(lnk);",
            "  //}",
            " }",
            @"}",
            "",
            "init_sort(0, 0);",
            "",
            @"// -->",
            "</ script >",
            "",
            "</ body >",
            "</ html >"
        };

        #endregion
                
        #region Processor Constructor (with local methods)

        /// <summary>
        /// Web viewmodel constructor
        /// </summary>
        /// <param name="root">View model root</param>
        /// <param name="parent">parent</param>
        /// <param name="socketReceivingParameter">Receiving socket</param>
        public ViewModelProcessorWeb(ViewModelMain root, ViewModelTCPListener parent, Socket socketReceivingParameter) : base(root, parent, socketReceivingParameter)
        {
            // Counts every byte read on this connection so the disconnection note can report the
            // total.
            int totalBytesReceived = 0;
            // Receive is called with a count of 2048, so each read uses at most the first 2048
            // bytes of this buffer.
            bufferRead = new byte[2049];
            // The whole request is handled on a pool thread, so the constructor returns straight
            // away; the task is kept in processingTask.
            processingTask = Task.Run(() =>
            {
                // Any exception from reading, parsing or answering ends up in the catch below and
                // is logged, not rethrown.
                try
                {
#pragma warning disable S1121 //Assignment has no effect... Wrong.
                    // Set only when a line-feed byte (0x0A) has arrived; it ends the read loop, so
                    // each connection handles exactly one request.
                    bool carriageReturnReceived = false;
#pragma warning restore S1121
                    // Reports the connection before the first blocking Receive.
                    NotifyConnected();
                    // Accumulates every received chunk, because the request line can arrive split
                    // over several Receive calls.
                    using (MemoryStream memory = new MemoryStream())
                    {
                        using (BinaryWriter writer = new BinaryWriter(memory))
                        {
                            // Exits after the first complete line has been handled, or when
                            // ContinueProcessing becomes false.
                            while (!carriageReturnReceived && ContinueProcessing)
                            {
                                // Blocks until data arrives; a return of 0 means the peer closed
                                // its side of the connection.
                                int bytesReceived = SocketReceiving.Receive(bufferRead, 2048, SocketFlags.None);
                                // Updated before the zero check, so the total in the disconnection
                                // note includes every chunk received.
                                totalBytesReceived += bytesReceived;
                                // A zero-length read means the peer sent no complete line; the
                                // byte count is recorded and the processor is shut down.
                                if (bytesReceived == 0)
                                {
                                    DisconnectionAddendum = $"Total Bytes Read: {totalBytesReceived}";
                                    // The loop test is checked again after this call, so the loop
                                    // stops only if the shutdown clears ContinueProcessing.
                                    Shutdown(false);
                                }
                                else if (!carriageReturnReceived && SocketReceiving != null)
                                {
                                    // The chunk is appended before the scan, so the line feed is
                                    // already in the memory stream when it is found.
                                    writer.Write(bufferRead, 0, bytesReceived);
                                    // Only the newly received bytes are scanned; bytes from
                                    // earlier chunks have already been checked.
                                    for (int i = 0; i < bytesReceived; i++)
                                    {
                                        // Stops at the first line feed; anything after it in the
                                        // chunk is never looked at.
                                        if (bufferRead[i] == '\x0A')
                                        {
                                            carriageReturnReceived = true;
                                            break;
                                        }
                                    }
                                    // Runs once, after the line feed arrives; the request line is
                                    // read back from the start of the accumulated bytes.
                                    if (carriageReturnReceived)
                                    {
                                        // BinaryWriter.Seek moves the shared memory stream's
                                        // position, so the StreamReader below starts reading at
                                        // byte 0.
                                        writer.Seek(0, SeekOrigin.Begin);
                                        // The reader's encoding is detected from the bytes; ASCII
                                        // request lines read back unchanged.
                                        using (StreamReader reader = new StreamReader(memory))
                                        {
                                            // Only the first line is read, so any header lines
                                            // after the request line are ignored.
                                            string workArea = reader.ReadLine().Trim();
                                            if (workArea != null)
                                            {
                                                // The request line is split on single spaces; for
                                                // 'GET /syslog.txt HTTP/1.1' components[0] is 'GET'
                                                // and components[1] is '/syslog.txt'.
                                                string[] components = workArea.Split(' ');
                                                // Any method other than GET, matched without regard
                                                // to case, throws; the catch below logs it and no
                                                // response is sent.
                                                if (string.Compare(components[0], "GET", StringComparison.OrdinalIgnoreCase) != 0)
                                                {
                                                    throw new Exception("Unknown command received.");
                                                }
                                                // The path is passed on as received, still
                                                // percent-encoded; decoding happens only in
                                                // ProcessFolderContentsRequest.
                                                ProcessRequest(SocketReceiving, components[1]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Locks the error area's message queue so the two messages are written
                    // together and are not interleaved with messages from other connections.
                    lock (root.OutputAreaError.MessageQueue)
                    {
                        // A headline message with a line break, followed by the full exception
                        // text, both tagged with the foreign port and the listener's originator.
                        root.OutputAreaError.Write(new Utilities.OutputArea.DisplayMessageWithCRLF(ForeignPort, parent.MessageOriginator, "Exception Caught Listening:", Utilities.OutputArea.DisplayMessage.MessageSource.Assertion));
                        root.OutputAreaError.Write(new Utilities.OutputArea.DisplayMessage(ForeignPort, parent.MessageOriginator, ex.ToString(), Utilities.OutputArea.DisplayMessage.MessageSource.ExceptionText));
                    }
                }
                finally
                {
                    // Runs after every outcome, so the processor is always signalled or shut down
                    // once the task ends.
                    try
                    {
                        // If a shutdown is already waiting on ShutdownARE, it is signalled;
                        // otherwise this processor shuts itself down.
                        if (ShutdownARE != null)
                        {
                            // The null check above makes the '?.' redundant, but it does no harm.
                            ShutdownARE?.Set();
                        }
                        else
                        {
                            // The byte total is recorded here too, because a connection that ends
                            // without a zero-length read never set it above.
                            DisconnectionAddendum = $"Total Bytes Read: {totalBytesReceived}";
                            Shutdown(false);
                        }
                    }
                    catch(Exception)
                    { }
                }
            });
        }
        #endregion
                
        #region Carriage Return Extension

        /// <summary>
        /// Convert a string to a UTF-8 byte array, without BOM
        /// </summary>
        /// <param name="text">Text to send.</param>
        /// <returns>Byte array without BOM</returns>
        private byte[] ConvertToByteArray(string text)
        {
            // Encoding.UTF8.GetBytes never adds the byte-order mark, so the bytes go straight into
            // the response.
            return Encoding.UTF8.GetBytes(text);
        }
        #endregion

        #region Send functions
        /// <summary>
        /// Send a header
        /// </summary>
        /// <param name="errorcode">Error Code to Send</param>
        private void SendHeader(int errorcode = ResponseCodeOK)
        {
            // Any code missing from responseCodes is sent as 400 Bad Request; for example
            // SendHeader(500) sends 'HTTP/1.1 400 Bad Request\r\n'.
            string description = string.Empty;
            if (!this.responseCodes.TryGetValue(errorcode, out description))
            {
                errorcode = ResponseCodeDefault;
                description = ResponseDescriptionDefault;
            }
            // Sends only the status line; SendContentDescription must follow to finish the header
            // block.
            SocketReceiving.Send(ConvertToByteArray($"HTTP/1.1 {errorcode} {description}\r\n"));
        }

        /// <summary>
        /// Send a Content Description
        /// </summary>
        /// <param name="isHTML">Is the content HTML or text?</param>
        /// <param name="carriageReturnsToAppend">Carriage Returns To Append</param>
        private void SendContentDescription(bool isHTML = false, int carriageReturnsToAppend = 4)
        {
            // The isHTML flag picks one of only two content types.
            string contentType = isHTML ? "text/HTML" : "text/plain";
            // No Content-Length header is sent; the client finds the end of the body when
            // ProcessRequest closes the socket.
            StringBuilder full = new StringBuilder("Content-Type: ").Append(contentType).Append("\r\n");
            // A count below one is raised to one, so at least one blank line always ends the
            // header block, even for zero or negative values.
            if (carriageReturnsToAppend < contentDescriptionMinimumCarriageReturnsToAppend)
            {
                carriageReturnsToAppend = contentDescriptionMinimumCarriageReturnsToAppend;
            }
            // The first CRLF ends the header block; any extra ones become leading blank lines in
            // the body. With 4, the body starts with three empty lines.
            for (int i = 0; i < carriageReturnsToAppend; i++)
            {
                full.Append("\r\n");
            }
            SocketReceiving.Send(ConvertToByteArray(full.ToString()));
        }
        #endregion

        #region Emission Tables

        /// <summary>
        /// Log File "value generators"
        /// </summary>
        private Dictionary<string, Func<ViewModelProcessorWeb, string, string>> systemLogTokens
            = new Dictionary<string, Func<ViewModelProcessorWeb, string, string>>()
        {
                { "Timestamp", (ViewModelProcessorWeb web, string arg) => {
                        // arg is the whole token text after '!', for example 'Timestamp:1:30:0',
                        // which splits to Timestamp, 1, 30, 0. Empty parts are removed, so
                        // 'Timestamp::5' becomes Timestamp, 5 and 5 is read as hours.
                        string [ ] split = arg.Split( new [ ] { ':' }, StringSplitOptions.RemoveEmptyEntries );
                        // Positions 1 to 3 are hours, minutes and seconds; a missing or
                        // non-numeric part counts as 0.
                        int hours = ConvertStringToInt( split, 1, 0 );
                        int minutes = ConvertStringToInt( split, 2, 0 );
                        int seconds = ConvertStringToInt( split, 3, 0 );
                        // The offset can be any mix; for example 0:90:0 becomes 1 hour 30 minutes.
                        TimeSpan span = new TimeSpan( hours, minutes, seconds );
                        // The token yields the request time minus the offset. With
                        // 'Timestamp:1:30:0' it is one and a half hours before requestTime, in
                        // UTC, formatted as month abbreviation, day and time.
                        return ( web.requestTime - span ).ToString( "MMM dd HH:mm:ss" );
                    }
                },
                    { "IPAddress", (ViewModelProcessorWeb web, string arg) => {
                            // The server-side address of this connection; if there is no socket or
                            // no IP endpoint, the fallback text is used.
                            return ( web?.SocketReceiving?.LocalEndPoint as IPEndPoint )?.Address?.ToString() ?? "(Local Address Not Found)";
                    }               
                },
                    { "IPPort", (ViewModelProcessorWeb web, string arg) => {
                            // The port becomes null only when the endpoint is missing, and then
                            // the fallback text is used.
                            return ( web?.SocketReceiving?.LocalEndPoint as IPEndPoint )?.Port.ToString() ?? "(Local Port Not Found)";
                    }               
                },
                    { "ClientIPAddress", (ViewModelProcessorWeb web, string arg) => {
                            // The client's address from the socket's remote endpoint, with its own
                            // fallback text.
                            return ( web?.SocketReceiving?.RemoteEndPoint as IPEndPoint )?.Address?.ToString() ?? "(Client Address Not Found)";
                    }               
                },
                    {
                        "ClientIPPort", ( ViewModelProcessorWeb web, string arg ) =>
                            ( web?.SocketReceiving?.RemoteEndPoint as IPEndPoint )?.Port.ToString() ?? "(Client Port Not Found)"
                    },
                    {
                        "MessagePort", ( ViewModelProcessorWeb web, string arg ) =>
                            web.Root.ViewModelEmulatorSettings.ListeningPortMessages.ToString()
                    },
                    {
                        "CommandPort", ( ViewModelProcessorWeb web, string arg ) =>
                            web.Root.ViewModelEmulatorSettings.ListeningPortCommands.ToString()
                    },
                    {
                        "Hostname", ( ViewModelProcessorWeb web, string arg ) =>
                            web?.Root?.HostNameProper ?? "(hostname not found)"
                    }
        };
        #endregion
        /// <summary>
        /// Process a request
        /// </summary>
        /// <param name="socketReceiving">Received socket</param>
        /// <param name="resourcePath">path for resource</param>
        private void ProcessRequest(Socket socketReceiving, string resourcePath)
        {
            // Recorded once per request in UTC; every Timestamp token in the syslog template
            // subtracts its offset from this value.
            this.requestTime = DateTime.Now.ToUniversalTime();
            // The finally block closes the socket after any route, which ends the response body.
            try
            {
                // Every file and folder is served relative to this pages folder under the
                // configured data root.
                string rootedPath = Path.Combine(Root.ViewModelEmulatorSettings.DataRootFolder, "www\\Pages");

                // Fixed paths are matched exactly but without regard to case; the first match
                // sends its response and returns.
                if (string.Compare(resourcePath, "/", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The site root serves index.html as HTML; a missing file produces a 404 from
                    // SendFileContents.
                    SendFileContents(Path.Combine(rootedPath, "index.html"), true);
                    return;
                }
                if (string.Compare(resourcePath, "/cgi-bin/rpm.sh", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The served file is sent as plain text.
                    SendFileContents(Path.Combine(rootedPath, "fakerpms.txt"), false);
                    return;
                }
                if (string.Compare(resourcePath, "/cgi-bin/ls-xml.sh", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // This body is plain text: a heading, a blank line, then one XML file name per
                    // line, ending with 'Done.'.
                    SendHeader();
                    SendContentDescription(false, 3);
                    socketReceiving.Send(ConvertToByteArray("XML files present:\n\n\n"));
                    try
                    {
                        // Only top-level *.xml files under the data root's home\laser folder are
                        // listed.
                        IEnumerable<string> files = Directory.EnumerateFiles(Path.Combine(Root.ViewModelEmulatorSettings.DataRootFolder, "home\\laser\\"), "*.xml", SearchOption.TopDirectoryOnly);
                        // Sent only after EnumerateFiles returns without throwing.
                        socketReceiving.Send(ConvertToByteArray("\n"));
                        // EnumerateFiles is lazy, so a failure while iterating is also caught by
                        // the empty catch and simply ends the list early.
                        foreach (string file in files)
                        {
                            FileInfo fileInfo = new FileInfo(file);
                            // Only the file name is sent, without its folder.
                            socketReceiving.Send(ConvertToByteArray(fileInfo.Name + "\n"));
                        }
                    }
                    catch (Exception)
                    { }
                    // Sent even when listing failed, so the client always sees the end marker.
                    socketReceiving.Send(ConvertToByteArray("Done."));
                    return;
                }
                if (string.Compare(resourcePath, "/IsEmulator", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SendHeader();
                    SendContentDescription(false, 4);
                    // A fixed answer that clients can probe.
                    socketReceiving.Send(ConvertToByteArray("Yes.\n\n"));
                    return;
                }
                if (string.Compare(resourcePath, "/syslog.txt", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Decode LogFile as tokens.
                    SendFileLineFilteredContents(Path.Combine(rootedPath, "fakeSysLog.txt"), false, (string inp) =>
                    {
                        StringBuilder sb = new StringBuilder();
                        // Splitting on '$' with empty parts removed drops every dollar sign. For
                        // 'Boot $!Hostname$ ok' the parts are 'Boot ', '!Hostname' and ' ok'.
                        string[] components = inp.Split(new char[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string component in components)
                        {
                            // Removing empty parts means every part has at least one character, so
                            // index 0 always exists.
                            if ((component[0]) == '!')
                            {
                                Func<ViewModelProcessorWeb, string, string> filter = null;
                                // Everything after '!' is passed to the generator, so a Timestamp
                                // generator gets 'Timestamp:h:m:s' and splits out its own offsets.
                                string delegateArgs = component.Substring(1);
                                // Only the text before the first colon picks the generator; for
                                // '!Timestamp:2' the key is 'Timestamp'.
                                string[] filterName = delegateArgs.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                // Key lookup uses the dictionary's default comparer, so token
                                // names are case-sensitive.
                                if (systemLogTokens.TryGetValue(filterName[0], out filter))
                                {
                                    sb.Append(filter(this, delegateArgs));
                                }
                                else
                                {
                                    // An unknown token is written back with its '!' but without
                                    // the dollar signs around it.
                                    sb.Append(component); // No change... unknown.
                                }
                            }
                            else
                            {
                                sb.Append(component); // Send it... does not start with exclamation point
                            }
                        }
                        // A template line with no parts, such as an empty line, still produces a
                        // line break.
                        sb.Append("\n");
                        return sb.ToString();
                    });
                    return;
                }
                if (string.Compare(resourcePath, "/cgi-bin/date.sh", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SendHeader();
                    SendContentDescription(false, 4);
                    // The en-US culture keeps day and month abbreviations in English whatever the
                    // host's locale.
                    CultureInfo enUS = new CultureInfo("en-US");
                    DateTime now = DateTime.Now.ToUniversalTime();
                    // Makes a single line of weekday, month, day, time, the literal UTC, then the
                    // year, ending in a newline.
                    string full = now.ToString("ddd MMM dd HH:mm:ss UTC yyyy\n", enUS);
                    // The trailing newline is trimmed only for the notification; the response
                    // keeps it.
                    Notify("Sending Date Command results: {0}", full.Trim());
                    socketReceiving.Send(ConvertToByteArray(full));
                    socketReceiving.Send(ConvertToByteArray("Done.\n\n"));
                    return;
                }
                if (string.Compare(resourcePath, "/cgi-bin/uptime.sh", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The header depends on whether the text could be built, so it is sent only
                    // after the try block.
                    bool catchBlock = false;
                    string output = string.Empty;
                    try
                    {
                        CultureInfo enUS = new CultureInfo("en-US");
                        DateTime now = DateTime.Now.ToUniversalTime();
                        string timeofday = now.ToString("HH:mm:ss", enUS);
                        // Root.UpTime gives the elapsed span for the current time; days and
                        // hours:minutes are taken from it separately.
                        TimeSpan timespan = Root.UpTime(now);
                        // Whole days, truncated; a span of 3 days 4 hours 5 minutes gives 3.
                        int days = (int)timespan.TotalDays;
                        // The h format shows only the hours within the current day, so the example
                        // span gives '4:05' and the line reads 'up 3 days, 4:05'.
                        string another = timespan.ToString(@"h\:mm", enUS);
                        int users = Root.Users;
                        // Imitates the one-line uptime report; the user count is right-aligned in
                        // two characters, and the three load averages are fixed values.
                        output = $" {timeofday} up {days} days, {another}, {users,2} users,  load average: 0.01, 0.02, 0.05\n";
                        Notify("Sending uptime command results: {0}", output.Trim());
                    }
                    catch (Exception)
                    {
                        // If any step above throws, the client gets a 404 header and an empty
                        // body.
                        SendHeader(ResponseCodeNotFound);
                        SendContentDescription(false, 4);
                        catchBlock = true;
                    }
                    if (!catchBlock)
                    {
                        SendHeader();
                        SendContentDescription(false, 4);
                        socketReceiving.Send(ConvertToByteArray(output));
                        socketReceiving.Send(ConvertToByteArray("Done.\n\n"));
                    }
                    return;
                }
                if (string.Compare(resourcePath, "/cgi-bin/lock.sh", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SendHeader();
                    SendContentDescription(false, 4);
                    // Shows the locking host only when locked; this body has no trailing newline
                    // and no 'Done.' marker.
                    string exploded = (Root.IsLocked ? "System is locked by " + Root.LockingHostName : "System is not locked");
                    socketReceiving.Send(ConvertToByteArray(exploded));
                    return;
                }

                // Any other path is looked up as a file or folder under the pages root.
                ProcessFolderContentsRequest(rootedPath, resourcePath);
            }
            finally
            {
                // Closing here ends each response, and the loop in the constructor has already
                // stopped reading.
                SocketReceiving.Close();                
            }
        }

        /// <summary>
        /// Process a request for a file or folder contents
        /// </summary>
        /// <param name="actualPath">Prefix path on actual system</param>
        /// <param name="resourcePathLinux">resource to process (upon which the rest is built)</param>
        private void ProcessFolderContentsRequest(string actualPath, string resourcePathLinux)
        {
            // Converts the URL path to a relative path under the pages folder, using the
            // Windowsified, RemoveInitialIfPresent and PercentDecoded extensions.
            string resourcePath = resourcePathLinux.Windowsified().RemoveInitialIfPresent('\\').PercentDecoded();
            // An empty path is answered with a bare 404.
            if (string.IsNullOrEmpty(resourcePathLinux))
            {
                SendHeader(ResponseCodeNotFound);
                SendContentDescription(false, 1);
                return;
            }
            // GetFullPath resolves '..' parts, and Path.Combine keeps only the second part when it
            // is rooted, so the result can point outside the pages folder.
            string path = Path.GetFullPath(Path.Combine(actualPath, resourcePath));
            // The root is normalised to end in exactly one separator, so a sibling such as
            // 'Pages2' cannot pass the prefix test.
            string rootFull = Path.GetFullPath(actualPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Adding a separator to path lets the pages root itself pass the test. Any path that
            // resolves outside the root, such as '..\x', gets a 404.
            if (!(path + Path.DirectorySeparatorChar).StartsWith(rootFull, StringComparison.OrdinalIgnoreCase))
            {
                SendHeader(ResponseCodeNotFound);
                SendContentDescription(false, 1);
                return;
            }
            string www;
            // File.Exists is tested first, so a path that names a file is always served as a file.
            bool isDirectory = Directory.Exists(path);
            if (File.Exists(path))
            {
                Notify("Sending File Listing from: {0}", path);
                // Whether a file is sent as HTML depends on IsHTML of the request path.
                this.SendFileContents(path, resourcePath.IsHTML());
                return;
            }
            else if (isDirectory)
            {
                Notify("Sending Directory Listing from: {0}", path);
            }
            else
            {
                SendHeader(ResponseCodeNotFound);
                SendContentDescription(false, 1);
                return;
            }
            // The title and heading show the decoded request path with a trailing '/',
            // HTML-encoded before it goes into the markup.
            www = WebUtility.HtmlEncode(resourcePathLinux.AppendCharacterIfNotLast('/').PercentDecoded());
            SendHeader();
            // The header and content type must go out before the listing's first line.
            SendContentDescription(true, 1);
            // Replaces the fixed title and heading entries; the array belongs to this instance,
            // and each instance serves one request.
            this.directoryListingPreamble[titleIndex] = $"<title>Index of {www}</title>";
            this.directoryListingPreamble[headerIndex] = $"<h2>Index of {www}</h2>";
            // The preamble always includes the '..' parent row, even at the pages root.
            SendStrings(directoryListingPreamble);
            // Entries are sent as they are enumerated, in the order the file system gives them,
            // with no sorting.
            foreach (string file in Directory.EnumerateFileSystemEntries(path))
            {
                // Each entry is checked again to choose a directory or file record; the record's
                // ToString gives the row markup that is sent.
                HTMLRecord record = !Directory.Exists(file) ? (HTMLRecord)new HTMLRecordFile(file) : new HTMLRecordDirectory(file);
                SocketReceiving.Send(ConvertToByteArray(record.ToString()));
            }
            // The postamble closes the table and adds the script that sorts by column when a
            // header is clicked.
            SendStrings(directoryListingPostamble);
        }

        /// <summary>
        /// Send a set of strings
        /// </summary>
        /// <param name="stringArray">array of strings to send</param>
        private void SendStrings(string[] stringArray)
        {
            // Each string is sent as UTF-8 followed by CRLF.
            foreach (string value in stringArray)
            {
                // Empty entries are skipped, so the blank entries in the postamble add no lines to
                // the output.
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }                
                this.SocketReceiving.Send(ConvertToByteArray(value));
                this.SocketReceiving.Send(ConvertToByteArray("\r\n"));
            }
        }
        /// <summary>
        /// Send a file's actual contents
        /// </summary>
        /// <param name="path">Path to get</param>
        /// <param name="isHTML">Is the destination HTML or raw text?</param>
        private void SendFileContents(string path, bool isHTML = false)
        {
            // A missing file sends a 404 header and content type instead of the content.
            if (File.Exists(path))
            {
                Notify("Sending File Contents from: {0}", path);
                // A single reused one-byte buffer; the file is sent one byte per Send call.
                byte[] oneByteArray = new byte[] { 0x00 };
                SendHeader();
                // One CRLF ends the header block, so the file's bytes start the body directly.
                SendContentDescription(isHTML, 1);
                try
                {
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader reader = new BinaryReader(stream))
                        {
                            do
                            {
                                // ReadByte throws EndOfStreamException after the last byte; that
                                // exception is the only way out of this loop.
                                oneByteArray[0] = reader.ReadByte();
                                SocketReceiving.Send(oneByteArray, 0, 1, SocketFlags.None);
                            } while (true);
                        }
                    }
                }
                catch (EndOfStreamException)
                {
                }
                // Other exceptions, such as a failed Send, reach ProcessRequest's finally and the
                // task's catch.
                return;
            }
            // The 404 body is the four CRLFs from SendContentDescription and nothing else.
            Notify("ERROR Sending File Contents from: {0}", path);
            SendHeader(ResponseCodeNotFound);
            SendContentDescription(isHTML, 4);
        }

        /// <summary>
        /// The default line filter; ReadLine strips line endings, so a newline is added back after
        /// each line.
        /// </summary>
        private Func<string, string> nullFilter = (string input) => { return input + "\n"; };
        /// <summary>
        /// Send a file's actual contents after line-filtering
        /// </summary>
        /// <param name="path">Path to get</param>
        /// <param name="isHTML">Is the destination HTML or raw text?</param>
        /// <param name="filter">Non null filter to use against lines.</param>
        private void SendFileLineFilteredContents(string path, bool isHTML = false, Func<string, string> filter = null)
        {
            // Same response layout as SendFileContents, but the file is read as text lines and
            // each line goes through the filter.
            if (File.Exists(path))
            {
                Notify("Sending File Contents from: {0}", path);
                SendHeader();
                SendContentDescription(isHTML, 1);
                if (filter == null)
                {
                    // Null Filter that just appends a newline at the end.
                    filter = nullFilter;
                }
                try
                {
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            string line = null;
                            do
                            {
                                // ReadLine returns null at end of file, which ends the loop;
                                // EndOfStreamException is not expected on this path.
                                line = reader.ReadLine();
                                if (line != null)
                                {
                                    // The filter must return the full text to send, including its
                                    // own line ending.
                                    string filtered = filter(line);
                                    // ASCII encoding turns any character above 0x7F into '?', so
                                    // non-ASCII text in the template or in generated values is not
                                    // sent as written.
                                    byte[] lineArray = System.Text.Encoding.ASCII.GetBytes(filtered);
                                    SocketReceiving.Send(lineArray, 0, lineArray.Length, SocketFlags.None);                                    
                                }
                            } while (line != null);
                        }
                    }
                }
                catch (EndOfStreamException)
                {
                }
                return;
            }
            Notify("ERROR Sending File Contents from: {0}", path);
            // A missing file gets the same 404 response as in SendFileContents.
            SendHeader(ResponseCodeNotFound);
            SendContentDescription(isHTML, 4);
        }

        #region Shutdown Handlers

        /// <summary>
        /// Shutdown our processor
        /// </summary>
        protected override void OnShutdown()
        {
        }
        #endregion

        /// <summary>
        /// Is this a web listener
        /// </summary>
        public override bool IsWeb => true;

        #region Private definitive constants

        /// <summary>
        /// OK Response Code
        /// </summary>
        public const int ResponseCodeOK = 200;

        /// <summary>
        /// Bad Request Response Code
        /// </summary>
        public const int ResponseCodeBadRequest = 400;

        /// <summary>
        /// NotFound Response Code
        /// </summary>
        public const int ResponseCodeNotFound = 404;

        /// <summary>
        /// OK Response Description
        /// </summary>
        public const string ResponseDescriptionOK = "OK";

        /// <summary>
        /// Bad Request Description
        /// </summary>
        public const string ResponseDescriptionBadRequest = "Bad Request";

        /// <summary>
        /// Not Found Description
        /// </summary>
        public const string ResponseDescriptionNotFound = "Not Found";

        /// <summary>
        /// Default code
        /// </summary>
        public const int ResponseCodeDefault = ResponseCodeBadRequest;

        /// <summary>
        /// Default description
        /// </summary>
        public const string ResponseDescriptionDefault = ResponseDescriptionBadRequest;
        #endregion

        #region Private Properties/Dictionary

        /// <summary>
        /// Processing Task
        /// </summary>
        private Task processingTask;

        /// <summary>
        /// Read Buffer
        /// </summary>
        private byte[] bufferRead;

        /// <summary>
        /// Read Buffer Size
        /// </summary>
        private const int readBufferSize = 2049;

        #region Response Codes/Descriptions
                
        /// <summary>
        /// Dictionary of error code to description
        /// </summary>
        private Dictionary<int, string> responseCodes = new Dictionary<int, string>()
        {
            { ResponseCodeOK, ResponseDescriptionOK },
            { ResponseCodeBadRequest, ResponseDescriptionBadRequest },
            { ResponseCodeNotFound, ResponseDescriptionNotFound },
        };
        #endregion

        #region Helper methods
        /// <summary>
        /// Convert a string to an int
        /// </summary>
        /// <param name="args">Source args</param>
        /// <param name="index">index in args</param>
        /// <param name="defValue">Default if fail</param>
        /// <returns>int or defValue</returns>
        private static int ConvertStringToInt(string[] args, int index, int defValue)
        {
            // The default is returned when index is past the end of args or the text is not a
            // valid int.
            int result = defValue;
            // For example, args of Timestamp, 2 with index 2 fails this test and returns defValue.
            if (index < args.Length)
            {
                try
                {
                    // TryParse sets result to 0 on failure, so the default has to be assigned
                    // again.
                    if (!int.TryParse(args[index], out result))
                    {
                        result = defValue;
                    }
                }
                catch (Exception)
                {
                    // int.TryParse does not throw for bad input, so this catch only guards against
                    // unexpected errors.
                    result = defValue;
                }
            }
            return result;
        }
        #endregion
        #endregion
    }
}
