using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TalnoZa
{
    /// <summary>
    /// Utilitários comuns aos componentes: imagens embutidas, testes de área, texto sem acentos e
    /// o hash das mensagens SNGPC.
    /// </summary>
    public static class CaldazoUtils
    {
        /// <summary>
        /// Codificação dos bytes enviados à ANVISA, sobre os quais o hash é calculado.
        /// </summary>
        private static readonly Encoding HASH_ENCODING = Encoding.GetEncoding("ISO-8859-1");

        /// <summary>
        /// Carrega uma imagem embutida no assembly. Retorna null quando o recurso não existe.
        /// </summary>
        public static Image LoadImageFromResource(Assembly assembly, string resourceName)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    return null;
                }

                // A imagem é copiada para um Bitmap próprio, pois o GDI+ exige o stream aberto
                // durante toda a vida da imagem carregada dele.
                using (Image image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
        }

        /// <summary>
        /// Indica se o ponto está dentro do retângulo.
        /// </summary>
        public static bool HitTest(this Point point, Rectangle rectangle)
        {
            return rectangle.Contains(point);
        }

        /// <summary>
        /// Indica se o retângulo está inteiramente dentro da área.
        /// </summary>
        public static bool HitTest(Rectangle rectangle, Rectangle area)
        {
            return area.Contains(rectangle);
        }

        public static RectangleF Rectangle2RectangleF(this Rectangle rectangle)
        {
            return new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public static RectangleF ToRectangleF(this Rectangle rectangle)
        {
            return rectangle.Rectangle2RectangleF();
        }

        /// <summary>
        /// Remove os acentos mantendo o tamanho do texto, para que as posições encontradas no texto
        /// sem acentos valham no texto original.
        /// </summary>
        public static string RemoveAccents(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }

            var result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                string decomposed = c.ToString().Normalize(NormalizationForm.FormD);
                char baseChar = decomposed[0];
                // Caracteres sem forma decomposta (ex.: 'ø') ficam como estão.
                if (decomposed.Length > 1 && CharUnicodeInfo.GetUnicodeCategory(baseChar) != UnicodeCategory.NonSpacingMark)
                {
                    result.Append(baseChar);
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Indica se o texto tem algum caractere além de espaços.
        /// </summary>
        public static bool HasText(string text)
        {
            return !string.IsNullOrEmpty(text) && text.Trim().Length > 0;
        }

        /// <summary>
        /// Monta uma expressão regular que encontra qualquer uma das palavras do texto
        /// ("ana maria" gera "ana|maria"). Sem palavras, a expressão encontra tudo.
        /// </summary>
        public static string BuildPatternOr(string text)
        {
            string[] words = (text ?? string.Empty).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            var pattern = new StringBuilder();
            foreach (string word in words)
            {
                if (pattern.Length > 0)
                {
                    pattern.Append("|");
                }

                pattern.Append(Regex.Escape(word));
            }

            return pattern.ToString();
        }

        /// <summary>
        /// Desenha a borda 3D nos lados indicados do controle.
        /// </summary>
        public static void DrawBorder(Control control, Graphics g, Border3DSide sides)
        {
            ControlPaint.DrawBorder3D(g, new Rectangle(Point.Empty, control.Size), Border3DStyle.Etched, sides);
        }

        /// <summary>
        /// Hash MD5, em 32 dígitos hexadecimais maiúsculos, dos bytes ISO-8859-1 do texto: os mesmos bytes do
        /// arquivo enviado à ANVISA, cujo recibo repete este hash.
        /// </summary>
        public static string GenerateHash(string text)
        {
            return GenerateHash(text, HASH_ENCODING);
        }

        /// <summary>
        /// Hash MD5, em 32 dígitos hexadecimais maiúsculos, dos bytes do texto na codificação dada.
        /// </summary>
        public static string GenerateHash(string text, Encoding encoding)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(encoding.GetBytes(text));
                var result = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    result.Append(b.ToString("X2"));
                }

                return result.ToString();
            }
        }
    }
}
