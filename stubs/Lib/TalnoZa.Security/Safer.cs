// Stand-in for the Safer block cipher (TalnoZa.Security.Safer), an outside library of the maker
// that no registry serves. Only what BlebsGen (parts 004 and 005) calls: the constructor taking
// the key in hexadecimal and EncryptStream. It really encrypts: AES over the key's bytes, ECB,
// the last block padded with zeros, so the same key and data always give the same bytes.
using System;
using System.IO;
using System.Security.Cryptography;

namespace TalnoZa.Security
{
    public class Safer
    {
        private readonly byte[] _key;

        public Safer(string hexKey)
        {
            if (hexKey == null || hexKey.Length == 0 || hexKey.Length % 2 != 0)
            {
                throw new ArgumentException("Chave hexadecimal inválida.", "hexKey");
            }

            var bytes = new byte[hexKey.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hexKey.Substring(i * 2, 2), 16);
            }

            // AES takes 16, 24 or 32 bytes: a longer key is folded onto 32 bytes, a shorter one
            // repeated up to the next valid size.
            int size = bytes.Length <= 16 ? 16 : bytes.Length <= 24 ? 24 : 32;
            _key = new byte[size];
            for (int i = 0; i < Math.Max(size, bytes.Length); i++)
            {
                _key[i % size] ^= bytes[i % bytes.Length];
            }
        }

        /// <summary>
        /// Encrypts what is left of input, from its current position, into output.
        /// </summary>
        public void EncryptStream(Stream input, Stream output)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.Zeros;
                using (var encryptor = aes.CreateEncryptor())
                {
                    var crypto = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
                    input.CopyTo(crypto);
                    crypto.FlushFinalBlock();
                }
            }
        }
    }
}
