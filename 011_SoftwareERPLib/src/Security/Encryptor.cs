#region Usings

using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

#endregion

namespace SoftwareERP.Lib.Security
{
	/// <summary>
	/// Basic Symmetric Cryptography of a string, file or byte array using 
	/// Rijndael (AES).
	/// </summary>
	public class Encryptor
	{
		#region Static Methods

		/// <summary>
		/// Encrypts a byte array using the specified key and IV.
		/// </summary>
		/// <param name="clearData">The cleartext data to encrypt.</param>
		/// <param name="Key">The Key.</param>
		/// <param name="IV">The IV.</param>
		public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
		{
            MemoryStream ms = new MemoryStream();
			Rijndael alg = Rijndael.Create();
			alg.Key = Key;
			alg.IV = IV;
			CryptoStream cs = new CryptoStream(
                ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
			cs.Write(clearData, 0, clearData.Length);
			cs.Close();
			byte[] encryptedData = ms.ToArray();
            return encryptedData;
		}		

		/// <summary>
		/// Encrypts a text string using the specified password.
		/// </summary>
		/// <param name="clearText">The cleatext (bytes) to encrypt.</param>
		/// <param name="Password">The Password.</param>
		public static string Encrypt(string clearText, string Password)
		{
			byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
				Encoding.ASCII.GetBytes("STRING_SALT_PLACEHOLDER"));

            return System.Convert.ToBase64String(Encrypt(clearBytes, 
				pdb.GetBytes(16), pdb.GetBytes(16)));
		}

		/// <summary>
		/// Encrypts a cleartext byte array using the specified password.
		/// </summary>
		/// <param name="clearData">The data to encrypt.</param>
		/// <param name="Password">The password.</param>
		public static byte[] Encrypt(byte[] clearData, string Password)
		{
			// Encrypt the data. 
			PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, 
				Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));

			return Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
		}

		/// <summary>
		/// Encrypts a file.
		/// </summary>
		/// <param name="fileIn">The file to encrypt.</param>
		/// <param name="fileOut">The file to create containing the encrypted 
		/// data.</param>
		/// <param name="Password">The Password.</param>
		public static void Encrypt(string fileIn, string fileOut, string Password)
		{
            FileStream fin = new FileStream(fileIn, FileMode.Open, FileAccess.Read);
			FileStream fout = new FileStream(fileOut, FileMode.Create, FileAccess.Write);
 
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
			   Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));

			Rijndael alg = Rijndael.Create();
			alg.Key = pdb.GetBytes(32);
			alg.IV = pdb.GetBytes(16);
			CryptoStream cout = new CryptoStream(fout, alg.CreateEncryptor(), CryptoStreamMode.Write);

			int bufferLen = 4096;
			byte[] buffer = new byte[bufferLen];
			int bytesRead;
			do
			{
				bytesRead = fin.Read(buffer, 0, bufferLen);
				cout.Write(buffer, 0, bytesRead);
			}
			while(bytesRead != 0);

			cout.Close();
			fin.Close();
		}		

		/// <summary>
		/// Decrypts a byte array using the specified key and IV.
		/// </summary>
		/// <param name="cipherData">The cipher data.</param>
		/// <param name="Key">The Key.</param>
		/// <param name="IV">The IV.</param>
		public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
		{
			MemoryStream ms = new MemoryStream();

			Rijndael alg = Rijndael.Create();		
			alg.Key = Key;
			alg.IV = IV;
			CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

			cs.Write(cipherData, 0, cipherData.Length);
			cs.Close();
			byte[] decryptedData = ms.ToArray();
			return decryptedData;
		}		

		/// <summary>
		/// Decrypts a string using the specified password.
		/// </summary>
		/// <param name="cipherText">The cipher text.</param>
		/// <param name="Password">The Password.</param>
		public static string Decrypt(string cipherText, string Password)
		{
			byte[] cipherBytes = System.Convert.FromBase64String(cipherText);

			PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
				Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
			byte[] decryptedData = Decrypt(cipherBytes, 
				pdb.GetBytes(32), pdb.GetBytes(16));

			return System.Text.Encoding.Unicode.GetString(decryptedData);
		}		

		/// <summary>
		/// Decrypts a byte array using the specified password.
		/// </summary>
		/// <param name="cipherData">The data to decrypt.</param>
		/// <param name="Password">The Password.</param>
		public static byte[] Decrypt(byte[] cipherData, string Password)
		{
			// Decrypt the bytes.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
				 Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));

			return Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
		}

		/// <summary>
		/// Decrypts a file using the specified password.
		/// </summary>
		/// <param name="fileIn">The file to decrypt.</param>
		/// <param name="fileOut">The file to create containing the 
		/// decrypted data.</param>
		/// <param name="Password">The Password.</param>
		public static void Decrypt(string fileIn, string fileOut, string Password)
		{
            FileStream fin = new FileStream(fileIn, FileMode.Open, FileAccess.Read);
			FileStream fout = new FileStream(fileOut, FileMode.Create, FileAccess.Write);

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
				Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));

            Rijndael alg = Rijndael.Create();
			alg.Key = pdb.GetBytes(32);
			alg.IV = pdb.GetBytes(16);
			CryptoStream cout = new CryptoStream(fout, alg.CreateDecryptor(), CryptoStreamMode.Write);

			int bufferLen = 4096;
			byte[] buffer = new byte[bufferLen];
			int bytesRead;
			do
			{
				bytesRead = fin.Read(buffer, 0, bufferLen);
				cout.Write(buffer, 0, bytesRead);
			}
			while(bytesRead != 0);

			cout.Close();
			fin.Close();
		}		
		#endregion
    }
}
