/*
 * Holds the string constants shared by this library's callers: a worker executable name, the "OK"
 * and "ERR" reply texts, a set of command names, and the text encoding used for string payloads.
 */
using System.Text;

namespace CognexIpc
{
    public static class IpcConstants
    {
        public const string CognexDesignHostExeName = "CognexDesignWorker.exe";

        #region Response
        public const string ResponseOk = "OK";

        public const string ResponseErr = "ERR";

        #endregion

        #region Command

        public const string CmdEditPM = "EditPM";
        public const string CmdEditCaliper = "EditCaliper";
        public const string CmdEditBlob = "EditBlob";
        public const string CmdEditFindLine = "EditFindLine";
        public const string CmdEditFindCircle = "EditFindCircle";
        public const string CmdEditFindEllipse = "EditFindEllipse";
        public const string CmdGetResultBmp = "GetResultBmp";
        public const string CmdGetTrainingBmp = "GetTrainingBmp";
        #endregion Command

        /// <summary>
        /// String payloads are encoded and decoded only through this UTF-8 encoding in
        /// PayloadSerializer, so any reader of such payloads must decode them as UTF-8 too.
        /// </summary>
        internal readonly static Encoding EncodingType = Encoding.UTF8;
    }
}
