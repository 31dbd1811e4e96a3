/*
 * Opens named pipes and frames each message with a 4-byte length prefix so that byte-mode pipes
 * can carry separate messages. A server and a client find each other by building the same name
 * from a shared prefix and a caller-given suffix. WriteMessage writes the prefix, writes the body,
 * then flushes and waits for the peer to read; ReadMessage reads the prefix and then exactly that
 * many bytes. The OK, ERR and custom-string helpers encode text through PayloadSerializer and send
 * it with WriteMessage.
 */
using System.IO;
using System.IO.Pipes;

namespace CognexIpc
{
    public static class PipeTransport
    {
        private const string LocalMachine = ".";

        private const string PipeName = "CognexIpcPipe";

        #region 创建服务型pipe

        /// <summary>
        /// 创建服务端pipe
        /// </summary>
        /// <param name="pipeNameSuffix">唯一的pipe名称后缀</param>
        /// <returns>返回创建的管道服务端</returns>
        public static NamedPipeServerStream CreateServerPipe(string pipeNameSuffix)
        {
            // With a maximum of one instance, only one server stream with a given name can exist
            // at a time; the suffix, for example "_1" giving "CognexIpcPipe_1", lets several such
            // pipes exist side by side.
            return new NamedPipeServerStream(PipeName + pipeNameSuffix, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.None);
        }

        /// <summary>
        /// 创建命名管道客户端
        /// </summary>
        /// <param name="pipeNameSuffix"></param>
        /// <returns></returns>
        public static NamedPipeClientStream CreateClientPipe(string pipeNameSuffix)
        {
            // "." targets the local machine, so the client must use the same suffix as the server
            // it connects to.
            return new NamedPipeClientStream(LocalMachine, PipeName + pipeNameSuffix, PipeDirection.InOut, PipeOptions.None);
        }


        #endregion

        #region 数据处理

        /// <summary>
        /// 写入消息
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="data">消息</param>
        /// <param name="isServer">写入管道是服务端还是客户端</param>
        public static void WriteMessage(PipeStream pipe, byte[] data, bool? isServer = null)
        {
            // 消息前写入4字节长度: 字节模式下(Mono不支持消息模式)对方也能分清每条消息
            pipe.Write(System.BitConverter.GetBytes(data.Length), 0, 4);
            // A body of length 0 is still sent as just the 4-byte prefix, and the reader then
            // returns an empty array.
            pipe.Write(data, 0, data.Length);
            // Waiting for the peer to drain means the call blocks until the other end has read
            // what was written, unless flush or drain throws.
            SafeDrain(pipe);
        }

        /// <summary>
        /// 读取消息
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="isServer">写入管道是服务端还是客户端</param>
        /// <returns>读取到的数据</returns>
        public static byte[] ReadMessage(PipeStream pipe, bool? isServer = null)
        {
            using (var localMemoryStream = new MemoryStream())
            {
                var buffer = new byte[4096];
                // The BinaryReader is left undisposed because disposing it would also close the
                // pipe; a prefix of zero or less skips the loop and yields an empty array.
                var remaining = new BinaryReader(pipe).ReadInt32();
                while (remaining > 0)
                {
                    // Capping each read at the remaining count keeps the next message's bytes in
                    // the pipe; for a 10000-byte body the reads take at most 4096, 4096 and then
                    // 1808 bytes.
                    var readLength = pipe.Read(buffer, 0, System.Math.Min(buffer.Length, remaining));
                    if (readLength == 0)
                    {
                        // A read of zero means the pipe has ended, so the bytes gathered so far
                        // are returned.
                        break;
                    }
                    localMemoryStream.Write(buffer, 0, readLength);
                    remaining -= readLength;
                }
                return localMemoryStream.ToArray();
            }
        }

        /// <summary>
        /// 安全地将挂起的数据(如有)全部发送后清除当前管道的缓存(危险操作), 告知接收方操作结束
        /// </summary>
        /// <param name="pipe">管道</param>
        public static void SafeDrain(PipeStream pipe)
        {
            try
            {
                pipe.Flush();
                // Any exception from flushing or draining is swallowed, so the caller gets no
                // error from this step.
                pipe.WaitForPipeDrain();
            }
            catch
            {
                /* 如果有以下情况：
                 *  1.另一端的管道已关闭
                 *  2.句柄无效
                 *  ...
                 *  之类的问题, 都会触发异常
                 *  若无其他错误提示, 大部分情况下是因为被同时读取或写入导致的.
                 *  确认对方没有在读取或写入时, 再调用WaitForPipeDrain()等会阻塞主线程且可能触发异常的方法
                 */
            }
        }


        /// <summary>
        /// 写入ok信息
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="isServer">写入管道是服务端还是客户端</param>
        public static void WriteOk(PipeStream pipe, bool isServer = default)
        {
            WriteStr(pipe, IpcConstants.ResponseOk, isServer);
        }

        /// <summary>
        /// 写入err信息
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="isServer">写入管道是服务端还是客户端</param>
        public static void WriteErr(PipeStream pipe, bool isServer = default)
        {
            WriteStr(pipe, IpcConstants.ResponseErr, isServer);
        }

        /// <summary>
        /// 写入自定义的信息
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="str"></param>
        /// <param name="isServer">写入管道是服务端还是客户端</param>
        public static void WriteStr(PipeStream pipe, string str, bool isServer = default)
        {
            // The isServer argument is not passed on; the message goes through WriteMessage with
            // null.
            var resultData = PayloadSerializer.SerializeString(str);
            WriteMessage(pipe, resultData, null);
        }

        #endregion
    }
}
