/*
 * Builds a 32-byte value from the current local time cut to the minute. The tick count fills the
 * buffer four times, and the byte-reversed buffer becomes a hex key for Safer. The unreversed
 * buffer is then passed through Safer's EncryptStream. Calls made within the same minute start
 * from identical input.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Caldazo.Sngpc.App.Security
{
	internal class BlebsGen
	{
		/// <summary>
		/// Each byte becomes two uppercase hex digits, so byte 10 gives "0A" and the 32-byte buffer
		/// gives 64 characters.
		/// </summary>
		private static String ToHexString(Byte[] objBuffer)
		{
			StringBuilder sbAux = new StringBuilder();

			foreach (Byte i in objBuffer)
				sbAux.AppendFormat("{0:X2}", i);

			return sbAux.ToString();
		}

		public static Byte[] Generate()
		{
			// DateTime arredondado para minutos e não segundos, milissegundos
			DateTime dtAux = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

			// Serializa DateTime
			Int64 iTicks = dtAux.Ticks;

			// Gera blob de 32 bytes
			Byte[] barDados = new Byte[32];
			// The stream wraps the fixed 32-byte array, so the four eight-byte writes fill it
			// exactly.
			using (BinaryWriter vBw = new BinaryWriter(new MemoryStream(barDados)))
			{
				vBw.Write(iTicks);
				vBw.Write(iTicks);
				vBw.Write(iTicks);
				vBw.Write(iTicks);
			}

			// Manipula valores invertendo
			Byte[] barInverse = new Byte[32];
			int iCounter = 0;
			// Reversing the little-endian tick groups gives the big-endian ticks repeated four
			// times.
			for (int iInc = barInverse.Length - 1; iInc >= 0; iInc--)
			{
				barInverse[iCounter] = barDados[iInc];
				iCounter++;
			}

			// Prepara a chave
			Safer vSafer = new Safer(BlebsGen.ToHexString(barInverse));

			// Criptografa
			MemoryStream vMsIn = new MemoryStream(barDados);
			MemoryStream vMsOut = new MemoryStream();
			vSafer.EncryptStream(vMsIn, vMsOut);

			// Retorna os bytes da stream de saída
			return vMsOut.ToArray();
		}
	}
}
