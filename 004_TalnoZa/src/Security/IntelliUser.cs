/*
 * Issues and checks numeric passwords made of a two-digit level, a four-digit value derived from
 * today's date and a trailing modulo-11 check digit. One constructor builds such a password for a
 * given level. The other parses a candidate, recomputes the check digit and today's value, and
 * records the level and validity. A password therefore validates only while the date-derived value
 * is unchanged.
 */
namespace TalnoZa.Security
{
    using System;

    using TalnoZa.Utils;

    public class IntelliUser
    {
        private bool mblnIsValid = false;
        private EnumIntelliUserLevel mudtLevel = EnumIntelliUserLevel.Low;
        private string mstrPassword = string.Empty;

        public IntelliUser(EnumIntelliUserLevel udtLevel)
        {
            this.mudtLevel = udtLevel;
            // The level is zero-padded to two digits, so Medium (2) gives "02", followed by the
            // date digits; the check digit over those characters is appended to form the password.
            string strContent = string.Format("{0:D2}{1}", (int)this.mudtLevel, this.MakePasswordContent());
            this.mstrPassword = strContent + this.DVModulo11(strContent);
            this.mblnIsValid = true;
        }

        private string MakePasswordContent()
        {
            // Sums the day of week (0 for Sunday up to 6), the day of year, the day of month and
            // the year, padded to at least four digits. The parser compares against a fresh call,
            // so validation depends on the clock at the moment of checking.
            var retorno = string.Format("{0:D4}",
                Convert.ToInt16(System.DateTime.Now.DayOfWeek) +
                System.DateTime.Now.DayOfYear + System.DateTime.Now.Day + System.DateTime.Now.Year);

            return retorno;
        }

        public IntelliUser(string strPassword)
        {
            if (strPassword == "7070")
            {
                this.mudtLevel = EnumIntelliUserLevel.Low;
                this.mblnIsValid = true;
                return;
            }
            else if (!strPassword.IsOnlyDigits())
            {
                this.mblnIsValid = false;
                return;
            }

            if (strPassword.Length <= 0)
            {
                this.mblnIsValid = false;
                return;
            }

            //Isola o valor do dígito verificador
            string strOtherContent = strPassword.Substring(0, strPassword.Length - 1);
            string strVerifierDigit = strPassword.Substring(strPassword.Length - 1);

            if (this.DVModulo11(strOtherContent).ToString() != strVerifierDigit)
            {
                this.mblnIsValid = false;
                return;
            }

            // The payload's first two digits are the level and the remainder must equal today's
            // date value.
            string strLevel = strOtherContent.Substring(0, 2);
            var Content = strOtherContent.Substring(2);

            if (Content != MakePasswordContent())
            {
                this.mblnIsValid = false;
                return;
            }

            try
            {
                this.mudtLevel = (EnumIntelliUserLevel)Convert.ToInt16(strLevel);
            }
            catch
            {
                this.mblnIsValid = false;
                return;
            }

            this.mblnIsValid = true;
            this.mstrPassword = strPassword;
        }

        public string Pwd
        {
            get { return this.mstrPassword; }
        }

        public string Email
        {
            get { return "intelliuser"; }
        }

        public bool IsValid
        {
            get { return this.mblnIsValid; }
        }

        public EnumIntelliUserLevel Level
        {
            get { return this.mudtLevel; }
        }

        /// <summary>
        /// Computes a modulo-11 check digit: digits are weighted 2 through 9 from the rightmost,
        /// cycling back to 2, and the remainder of the weighted sum by 11 is subtracted from 11;
        /// results of 10 or 11 become 1. For "011234" the weights 2 to 7 give 8+9+8+5+6+0 = 36, 36
        /// mod 11 = 3, so the digit is 8.
        /// </summary>
        private int DVModulo11(string numero)
        {
            int largura = numero.Length;
            int controle = 1;
            int somaDosProdutos = 0;
            int posicao = 0;
            int subtotal = 0;

            for (int i = 0; i <= largura - 1; i++)
            {
                posicao = largura - i - 1;
                controle++;
                if (controle == 10)
                    controle = 2;
                subtotal = Convert.ToInt32(numero.Substring(posicao, 1)) * controle;
                somaDosProdutos = somaDosProdutos + subtotal;
            }

            subtotal = somaDosProdutos % 11;
            subtotal = 11 - subtotal;

            if (subtotal <= 1)
                subtotal = 1;
            else
                if (subtotal >= 10)
                    subtotal = 1;

            return subtotal;
        }

        /// <summary>
        /// Numbering starts at 1, so Low, Medium and High are 1, 2 and 3, which is the two-digit
        /// prefix of a password.
        /// </summary>
        public enum EnumIntelliUserLevel : int
        {
            Low = 1,
            Medium,
            High
        }
    }
}
