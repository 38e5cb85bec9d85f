/*
 * Turns an up to eight-digit number into a ten-digit code and back. GeraNumero XORs the number
 * with the caller's seed and adds a digit-sum check digit. Embaralha then reorders the first eight
 * characters by the Encode_Matrix row picked by that digit, and a second check digit is appended.
 * DesgeraNumero goes back through Desembaralha and Decripta, which reads the seed that each public
 * call first stores in mlngSeed.
 */
namespace Caldazo.Sngpc.App.Registro.Base
{
    internal class Encrypta
    {
        /// <summary>
        /// Set at the start of each public call and read only by Decripta.
        /// </summary>
        private long mlngSeed;

        private string Embaralha(string strEntrada)
        {
            //Variáveis locais
            int lngSeed = 0;
            int I = 0;
            string[] vetAux = new string[8];
            string[] vetChar = new string[8];
            string strAux = null;

            // Keeps nine characters, the ninth being the check digit from GeraNumero, a value 0 to
            // 9 that picks one of the ten Encode_Matrix rows.
            strEntrada = Format(strEntrada, "000000000");

            //Preenche os vetores
            for (I = 0; I < 8; I++)
            {
                vetChar[I] = strEntrada.Substring(I, 1);
            }
            // The row index stays as the ninth character so Desembaralha can pick its
            // Decode_Matrix row.
            lngSeed = System.Convert.ToInt32(strEntrada.Substring(strEntrada.Length - 1));

            for (I = 0; I < 8; I++)
            {
                vetAux[I] = vetChar[Encode_Matrix[lngSeed, I]];
            }

            strAux = vetAux[0] + vetAux[1] + vetAux[2] + vetAux[3] + vetAux[4] + vetAux[5] + vetAux[6] + vetAux[7];

            //Concatena a semente utilizada no final do número
            strAux = strAux + lngSeed.ToString();

            //Retorna o número
            return strAux;
        }

        private string Decripta(string strEntrada)
        {
            // Parsing drops leading zeros of the eight reordered digits before the XOR with
            // mlngSeed.
            return (System.Convert.ToInt64(strEntrada) ^ mlngSeed).ToString();
        }

        private string Desembaralha(string strEntrada)
        {
            //Variáveis locais
            int lngSeed = 0;
            int I = 0;
            string[] vetAux = new string[8];
            string[] vetChar = new string[8];

            //Trunca a string
            strEntrada = Encrypta.Format(strEntrada, "0000000000");
            // Discards the tenth character, the outer check digit, which is not examined here.
            strEntrada = strEntrada.Substring(0, 9);

            //Preenche os vetores
            for (I = 0; I < 8; I++)
            {
                vetChar[I] = strEntrada.Substring(I, 1);
            }

            // The ninth character is the row index that Embaralha appended.
            lngSeed = System.Convert.ToUInt16(strEntrada.Substring(8));


            for (I = 0; I < 8; I++)
            {
                vetAux[I] = vetChar[Decode_Matrix[lngSeed, I]];
            }

            return vetAux[0] + vetAux[1] + vetAux[2] + vetAux[3] + vetAux[4] + vetAux[5] + vetAux[6] + vetAux[7];
        }

        /// <summary>
        /// Right-aligns str1 to the length of str2: longer input keeps its rightmost characters,
        /// and shorter input is left-padded with the leading characters of str2, e.g. ("123",
        /// "00000") gives "00123".
        /// </summary>
        public static string Format(string str1, string str2)
        {
            if (str1.Length > str2.Length)
            {
                return str1.Substring(str1.Length - str2.Length);
            }
            else
            {
                return str2.Substring(0, str2.Length - str1.Length) + str1;
            }
        }

        //Encripta número = retorna string
        public string GeraNumero(string strEntrada, long lngSeed)
        {
            mlngSeed = lngSeed;

            //Variáveis utilizadas
            string strAux = Format(strEntrada, "00000000");
            long lngSoma = 0;
            string strDigito = null;
            int I = 0;

            for (I = 0; I < 8; I++)
            {
                // The digits of 12345678 sum to 36, giving check digit 6, which also selects the
                // Encode_Matrix row.
                lngSoma = lngSoma + System.Convert.ToInt32(strAux.Substring(I, 1));
            }

            // A result longer than eight digits is cut to its last nine characters inside
            // Embaralha.
            strAux = (System.Convert.ToInt32(strAux) ^ mlngSeed).ToString();
            strDigito = (lngSoma % 10).ToString();
            strAux = strAux + strDigito;

            strAux = Embaralha(strAux);

            //calcula a soma dos dígitos do número atual
            lngSoma = 0;
            // The second check digit covers all nine scrambled characters, the row digit included.
            for (I = 0; I < 9; I++)
            {
                lngSoma = lngSoma + System.Convert.ToInt32(strAux.Substring(I, 1));
            }

            strDigito = (lngSoma % 10).ToString();

            //concatena o dígito verificador e retorna o número
            strAux = strAux + strDigito;

            return strAux;
        }

        //Desencripta número = retorna String 0000000000
        public string DesgeraNumero(string strEntrada, long lngSeed)
        {
            mlngSeed = lngSeed;

            //Variáveis utilizadas
            string strAux = Format(strEntrada, "0000000000");

            strAux = Desembaralha(strAux);

            //Decripta o número
            strAux = Decripta(strAux);

            return strAux;
        }
        public Encrypta()
        {
        }

        private static int[,] Encode_Matrix = new int[,] { { 3, 1, 7, 6, 4, 5, 0, 2 }, { 1, 3, 0, 5, 7, 4, 2, 6 }, { 2, 3, 1, 7, 0, 6, 5, 4 }, { 0, 1, 6, 4, 2, 5, 3, 7 }, { 4, 3, 2, 0, 5, 7, 6, 1 }, { 7, 6, 5, 3, 1, 4, 2, 0 }, { 5, 2, 1, 7, 3, 0, 4, 6 }, { 6, 2, 7, 3, 5, 1, 4, 0 }, { 6, 3, 1, 0, 7, 5, 4, 2 }, { 0, 1, 2, 3, 4, 5, 6, 7 } };
        private static int[,] Decode_Matrix = new int[,] { { 6, 1, 7, 0, 4, 5, 3, 2 }, { 2, 0, 6, 1, 5, 3, 7, 4 }, { 4, 2, 0, 1, 7, 6, 5, 3 }, { 0, 1, 4, 6, 3, 5, 2, 7 }, { 3, 7, 2, 1, 0, 4, 6, 5 }, { 7, 4, 6, 3, 5, 2, 1, 0 }, { 5, 2, 1, 4, 6, 0, 7, 3 }, { 7, 5, 1, 3, 6, 4, 0, 2 }, { 3, 2, 7, 1, 6, 5, 0, 4 }, { 0, 1, 2, 3, 4, 5, 6, 7 } };
    }
}
