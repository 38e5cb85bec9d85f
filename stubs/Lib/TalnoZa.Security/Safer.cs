// Stand-in for the Safer block cipher (TalnoZa.Security.Safer), an outside library of the maker
// that no registry serves. Only what BlebsGen (parts 004 and 005) calls: the constructor taking
// the key in hexadecimal (BlebsGen's is 32 bytes, an AES-256 key) and EncryptStream. It really
// encrypts: AES over the key's bytes, ECB, the last block padded with zeros, so the same key and
// data always give the same bytes.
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
            _key = new byte[hexKey.Length / 2];
            for (int i = 0; i < _key.Length; i++)
            {
                _key[i] = Convert.ToByte(hexKey.Substring(i * 2, 2), 16);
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
