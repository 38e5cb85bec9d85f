using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace SoftwareERP.Lib.Security
{
    public class RijnDaelEncryption
    {
        private const int BLOCK_LENGTH = 16;

        private string _key;
        private byte[] _IV;

        /// <summary>
        /// Constructor
        /// </summary>
        public RijnDaelEncryption()
        {
            _IV = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xab, 0xcd, 0xef, 0x21, 0x43, 0x65, 0x87, 0x09, 0xba, 0xdc, 0xfe };
        }

        #region Métodos de instância

        public static string Decrypt(string strText, string strPassword)
        {
            RijnDaelEncryption objEncryption = new RijnDaelEncryption();
            return objEncryption.Decrypt(strText, strPassword, true);
        }

        /// <summary>
        /// Método estático para criptografia
        /// </summary>
        public static string Encrypt(string strText, string strPassword)
        {
            RijnDaelEncryption objEncryption = new RijnDaelEncryption();
            return objEncryption.Encrypt(strText, strPassword, true);
        }

        #endregion Métodos de instância

        #region Métodos privados

        private RijndaelManaged InitCipher(string encryptionKey)
        {
            // Create a new Rijndael object to be used to encrypt/decrypt in the end
            RijndaelManaged cipher = new RijndaelManaged();

            // Set key sizes to 128 bit, 16 bytes
            cipher.KeySize = 128;
            cipher.BlockSize = 128;

            // Acquire the bits from the encryption key, stored in key.
            byte[] encryptionKeyBits = Encoding.UTF8.GetBytes(encryptionKey);
            byte[] key = new byte[BLOCK_LENGTH];

            // Take BLOCK_LENGTH bytes from the encryption key, takes all if the length is not over BLOCK_LENGTH
            for (int i = 0; i < BLOCK_LENGTH && i < encryptionKeyBits.Length; i++)
                key[i] = encryptionKeyBits[i];

            // Assign the 128 bit key to cipher
            cipher.Key = key;

            // Use the fixed Initialisation Vector (IV), or generate one when it is
            // shorter than BLOCK_LENGTH.
            if (_IV.Length < BLOCK_LENGTH)
                cipher.GenerateIV();
            else
                cipher.IV = _IV;

            // Set the padding mode to Zeros so we can free ourselves of the padding
            // issues when we get to the receiving end and specify true when encrypting 
            // also.
            cipher.Padding = PaddingMode.Zeros;

            // Set the cipher mode to CBC - Cipher Block Chaining,
            // We need this to ensure that identical blocks of plaintext result
            // in different cipher blocks
            cipher.Mode = CipherMode.CBC;

            return cipher;
        }

        #endregion Métodos privados

        #region Métodos de Criptografia

        /// <summary>
        /// Decrypt a UTF8 string, must contain only byte recognised chars
        /// </summary>
        public string Decrypt(string stringToDecrypt, string encryptionKey, bool unescape)
        {
            if (unescape)
            {
                stringToDecrypt = Uri.UnescapeDataString(stringToDecrypt);
            }

            try
            {

                // Acquire a decrypter and specify which string is to be decrypted
                // by first converting it into a memory stream and then attach it to a 
                // CryptoStream instance. The CryptoStream instance will have the cipher applied 
                // to it upon creation allowing us to read its contents
                // into a byte array.
                ICryptoTransform decryptor = InitCipher(encryptionKey).CreateDecryptor();

                CryptoStream decryptionStream = new
                CryptoStream(new MemoryStream(Convert.FromBase64String(stringToDecrypt)),
                decryptor, CryptoStreamMode.Read);

                // Read decrypted contents of EncryptedStringAsStream into a byte array
                byte[] plainTextBytes = new byte[stringToDecrypt.Length];
                decryptionStream.Read(plainTextBytes, 0, stringToDecrypt.Length);

                // Return the decrypted bytes from the decrypted value.
                int decryptedByteCount = 0;

                // Acquire the actual number of written bytes from the cipher process
                // by reading all bytes until a value of zero is encountered.
                foreach (byte decryptedByte in plainTextBytes)
                {
                    if (decryptedByte == 0)
                    { break; }
                    decryptedByteCount++;
                }

                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Encrypt a UTF8 string
        /// </summary>
        public string Encrypt(string stringToEncrypt, string encryptionKey, bool escape)
        {
            try
            {
                // Acquire an encryptor
                ICryptoTransform encryptor = InitCipher(encryptionKey).CreateEncryptor();

                MemoryStream memStreamEncryptedData = new MemoryStream();

                // Bind a Cryptographic Stream and CryptoStream object
                //  to the memory stream using the crypto encryptor
                CryptoStream encryptionStream = new CryptoStream(
                   memStreamEncryptedData,
                   encryptor,
                   CryptoStreamMode.Write);

                // Encrypt the UTF8 bytes of the string
                byte[] encryptedBytes = Encoding.UTF8.GetBytes(stringToEncrypt);

                // Write out the encryption value
                encryptionStream.Write(encryptedBytes, 0, encryptedBytes.Length);

                // Flush the final block through the encryption process
                encryptionStream.FlushFinalBlock();

                // Return the encrypted value as a string
                return escape ? Uri.EscapeUriString(Convert.ToBase64String(memStreamEncryptedData.ToArray())) : Convert.ToBase64String(memStreamEncryptedData.ToArray());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion Métodos de Criptografia

    }
}
