// Stand-in for the bank's Itaucripto_NET library (Itaú's own DLL, not on NuGet): builds the
// encrypted data block ("DC") that is posted to the bank's payment-query page. Only geraConsulta,
// the member 011's Util/PurchaseUtil.cs calls. The block is the company code, order number and
// answer format, AES-encrypted with the company's key and written as upper-case hex.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Itaucripto_NET
{
    public class Itaucripto
    {
        /// <summary>
        /// Builds the query block for one order. codEmp is the company code, pedido the order
        /// (document) number, formato the answer format ("1" is XML) and chave the company's key.
        /// </summary>
        public string geraConsulta(string codEmp, string pedido, string formato, string chave)
        {
            if (string.IsNullOrEmpty(codEmp) || string.IsNullOrEmpty(pedido) || string.IsNullOrEmpty(chave))
            {
                throw new ArgumentException("Código da empresa, pedido e chave são obrigatórios.");
            }

            var data = Encoding.ASCII.GetBytes(codEmp.ToUpperInvariant() + pedido.PadLeft(8, '0') + formato);

            using (var sha = SHA256.Create())
            using (var aes = Aes.Create())
            {
                var hash = sha.ComputeHash(Encoding.ASCII.GetBytes(chave.ToUpperInvariant()));
                aes.Key = hash;
                var iv = new byte[16];
                Array.Copy(hash, 16, iv, 0, 16);
                aes.IV = iv;
                using (var encryptor = aes.CreateEncryptor())
                {
                    var block = encryptor.TransformFinalBlock(data, 0, data.Length);
                    var text = new StringBuilder(block.Length * 2);
                    foreach (var b in block)
                    {
                        text.Append(b.ToString("X2"));
                    }
                    return text.ToString();
                }
            }
        }
    }
}
