/*
 * Converts VisionPro objects, bitmaps and strings to byte arrays and back, each Serialize method
 * pairing with a Deserialize method that reverses it. These arrays are the message bodies that
 * PipeTransport sends with a length prefix. A null VisionPro object maps to an empty array, and an
 * empty array maps back to null.
 */
using Cognex.VisionPro;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace CognexIpc
{
    public static class PayloadSerializer
    {
        /// <summary>
        /// PNG is lossless, so a bitmap keeps its pixel values after a round trip.
        /// </summary>
        private readonly static ImageFormat BitmapSerializeFormat = ImageFormat.Png;

        /// <summary>
        /// 序列化VisionPro对象
        /// </summary>
        /// <param name="vpObject"></param>
        /// <returns></returns>
        public static byte[] SerializeVpObject(object vpObject)
        {
            // 空对象(如没有标记图形)以空消息传递
            if (vpObject == null)
            {
                // A zero-length body is how "no object" travels; DeserializeVpObject turns it back
                // into null.
                return new byte[0];
            }
            using (var memoryStream = new MemoryStream())
            {
                // The whole object graph is written to memory first, so the caller gets one array
                // it can send as a single message.
                CogSerializer.SaveObjectToStream(vpObject, memoryStream);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// 反序列化VisionPro对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T DeserializeVpObject<T>(byte[] data) where T : class
        {
            // Data must not be null, since reading Length on null throws; an empty array yields
            // null rather than a load attempt.
            if (data.Length == 0)
            {
                return null;
            }
            using (var memoryStream = new MemoryStream(data))
            {
                // The cast throws InvalidCastException if the stored object is not a T.
                return (T)CogSerializer.LoadObjectFromStream(memoryStream);
            }
        }

        /// <summary>
        /// 序列化Bitmap
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static byte[] SerializeBitmap(Bitmap bmp)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The stream is copied out with ToArray, so the returned array stays valid after
                // the using block disposes the stream.
                bmp.Save(memoryStream, BitmapSerializeFormat);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// 反序列化Bitmap（此方法返回的Bitmap的PixelFormat是Format32bppArgb）
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Bitmap DeserializeBitmap(byte[] data)
        {
            using (var memoryStream = new MemoryStream(data))
            using (var streamBitmap = new Bitmap(memoryStream))
            {
                // GDI+ needs the source stream to stay open for the life of a Bitmap loaded from
                // it; copying into a new Bitmap gives one that outlives the disposed stream.
                return new Bitmap(streamBitmap);
            }
        }


        /// <summary>
        /// 序列化字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] SerializeString(string str)
        {
            // For example "OK" becomes two bytes, which WriteMessage sends as a 4-byte length of 2
            // followed by those 2 bytes.
            return IpcConstants.EncodingType.GetBytes(str);
        }

        /// <summary>
        /// 反序列化字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string DeserializeString(byte[] data)
        {
            return IpcConstants.EncodingType.GetString(data);
        }


    }
}
