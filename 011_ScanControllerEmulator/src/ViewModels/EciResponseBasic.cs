using System;

namespace ScanControllerEmulator.ViewModels
{
	public class EciResponseBasic
	{
		public bool IsSent { get; private set; }
		private uint header;
		private uint status;
		protected uint[] data;

		public EciResponseBasic(EciResponseParameters parms, string text)
		: this(parms.ResponseHeader, parms.Status, text)
		{ }

		/// <remarks>
		/// For responses that have a string in it:
		///   - Uses byte-level access, to avoid an unnecessary cast from Unicode to ASCII at transmit
		///   - To send text, need to send a uint specifying length. Then send the text itself, which will fill out the rest
		///   - The text itself must be a multiple of four bytes
		///   - The data array sized sufficiently so that the text + its size fits into the maximum size users of this config file will put into it.
		/// </remarks>
		public EciResponseBasic(uint header, uint status, string text)
		: this (header, status, new uint[254])
		{
			const int MAXTEXTLENGTH = 255;
			byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
			if(bytes.Length > MAXTEXTLENGTH)
			{
				throw new Exception(String.Format("Attempted to send a string of length {0} when the maximum length is {1}", bytes.Length, MAXTEXTLENGTH));
			}
			int dataLength = (bytes.Length + 3+1) / 4;
			if(dataLength > data.Length)
			{
				throw new Exception(String.Format("Attempted to send a string of length {0} when the maximum length is {1}", dataLength, data.Length));
			}
			using (var packer = new BytePackerUInt32LittleEndian(data))
			{
				Byte textLen = (Byte)bytes.Length;
				packer.Add(textLen);
				for(int n = 0; n < bytes.Length; ++n)
				{
					packer.Add(bytes[n]);
				}
			}
		}

		public EciResponseBasic(EciResponseParameters parms)
		: this(parms.ResponseHeader, parms.Status)
		{ }
		public EciResponseBasic(uint header, uint status = 0)
		: this(header, status, new uint[254])
		{ }

		public void SetData(int index, uint sourceData)
		{
			SetData(index, new[] { sourceData });
		}
		public void SetData(int index, uint[] sourceData)
		{
			int length = sourceData.Length;
			if (index + length <= data.Length)
			{
				for (int i = 0; i < length; i++)
				{
					data[i + index] = sourceData[i];
				}
			}
			else
			{
				throw new Exception("Source Data too large to fit");
			}
		}
		public EciResponseBasic(uint header, uint status, uint[] data)
		{
			this.header = header;
			Int32 length = (1 + data.Length) << 16;
			this.header &= 0xff00ffff;
			this.header |= (uint)length;
			this.status = status;
			this.data = data;
		}
		public int Send(ViewModelProcessorTCP processor)
		{
			processor.Send(header);
			processor.Send(status);
			if (data.Length > 0)
			{
				processor.Send(data);
			}
			IsSent = true;
			return 0;
		}
	}
}
