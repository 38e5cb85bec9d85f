/*
 * Builds a byte array that depends only on the current local time truncated to the minute. The
 * tick count fills a 32-byte buffer, and that buffer, reversed and hex-encoded, becomes the
 * argument to Safer. Safer.EncryptStream then writes its output for the original buffer into the
 * returned array. Registration calls this to produce the value it compares against a supplied key,
 * so two calls within the same minute start from identical input.
 */
using System;
using System.IO;
using System.Text;

namespace TalnoZa.Security
{
    public class BlebsGen
	{
        /// <summary>
        /// Emits two uppercase hex digits per byte, so the 32-byte buffer becomes a 64-character
        /// string.
        /// </summary>
        static string ToHexString(byte[] objBuffer)
        {
            StringBuilder objSB = new StringBuilder();
            foreach (byte objByte in objBuffer)
            {
                objSB.AppendFormat("{0:X2}", objByte);
            }

            return objSB.ToString();
        }

        public static byte[] Generate()
        {
            DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
            long ticks = now.Ticks;

            byte[] ulBuffer = new byte[32];

            using (BinaryWriter binWriter = new BinaryWriter(new MemoryStream(ulBuffer)))
            {
                // Four 8-byte writes of the same tick count exactly fill the 32-byte buffer.
                binWriter.Write(ticks);
                binWriter.Write(ticks);
                binWriter.Write(ticks);
                binWriter.Write(ticks);
            }

            byte[] temp = new byte[32];

            int x = 0;

            // Copies the buffer back to front into temp, so temp[0] is ulBuffer[31] and temp[31]
            // is ulBuffer[0].
            for (int j = temp.Length - 1; j >= 0; j--)
            {
                temp[x] = ulBuffer[j];
                x++;
            }

            Safer saf = new Safer(ToHexString(temp));

            MemoryStream stream = new MemoryStream(ulBuffer);
            MemoryStream memStream = new MemoryStream();
            saf.EncryptStream(stream, memStream);

            return memStream.ToArray();
        }
	}
}
