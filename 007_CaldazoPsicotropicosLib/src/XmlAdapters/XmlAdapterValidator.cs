/*
 * Checks the fields of controlled-substance movement records against fixed text patterns and
 * builds a readable Portuguese error message for the first value that fails. Each SimpleTypes
 * member is paired with a compiled regex and a message template in two static dictionaries that
 * the static constructor fills. Validate_SimpleType is the single point that looks up a pattern,
 * tests a string and formats the message. The Validate_ct_* methods chain several of those checks
 * for one group of related fields. Validate loads eight lists of purchase, sale, transfer and loss
 * records for a message, then runs the field and group checks on each record.
 */
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    /// Holds the pattern tables as static state and exposes both a static per-field check and
    /// instance-level group checks, so callers reach the group logic through Instance.
    /// </summary>
    public class XmlAdapterValidator
    {
        /// <summary>
        /// Names every field format the validator knows. Each of the 26 members has exactly one
        /// regex entry and one message entry in the static constructor, so a new member needs both
        /// entries to be validated with a proper message.
        /// </summary>
        public enum SimpleTypes
        {
            st_data,
            st_CPF,
            st_CNPJ,
            st_simNao,
            st_NumeroNotaFiscal,
            st_QuantidadeMedicamento,
            st_Notificacao,
            st_RegistroMS,
            st_CodigoDCB,
            st_Nome,
            st_NumeroDocumento,
            st_Lote,
            st_QuantidadeInsumo,
            st_QuantidadeDeInsumoPorUnidadeFarmacotecnica,
            st_QuantidadeDeUnidadesFarmacotecnicas,
            st_TipoReceituario,
            st_TipoUsoMedicamento,
            st_TipoOperacaoNotaFiscal,
            st_ConselhoProfissional,
            st_UF,
            st_TipoMotivoPerda,
            st_TipoUnidadeInsumo,
            st_TipoUnidadeFarmacotecnica,
            st_TipoDocumento,
            st_OrgaoExpedidor,
            st_DescricaoValidacao
        }

        #region Singleton

        /// <summary>
        /// Created eagerly when the type initializes. The constructor is the implicit parameterless
        /// one and touches no static state, so creating it here does not depend on the maps being
        /// filled.
        /// </summary>
        private static XmlAdapterValidator mobjInstance = new XmlAdapterValidator();

        /// <summary>
        /// Shared entry point for the instance methods (Validate and the group checks);
        /// Validate_SimpleType is static and needs no instance.
        /// </summary>
        public static XmlAdapterValidator Instance
        {
            get { return mobjInstance; }
        }

        #endregion

        #region SimpleTypes_Regex

        /// <summary>
        /// With Singleline, '.' also matches line breaks, so this pattern accepts any string,
        /// including the empty string.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_data_Regex
            = new System.Text.RegularExpressions.Regex("^.*$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Exactly 11 digits, with no separators. "12345678901" passes; "123.456.789-01" fails, so
        /// callers strip punctuation before calling.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_CPF_Regex
            = new System.Text.RegularExpressions.Regex("^\\d{11}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Exactly 14 digits. "12345678000199" passes; a formatted value with dots, slash and dash
        /// fails.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_CNPJ_Regex
            = new System.Text.RegularExpressions.Regex("^\\d{14}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// IgnoreCase makes "s" and "n" pass as well as "S" and "N". Any other text, or two letters
        /// such as "SN", fails.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_simNao_Regex
            = new System.Text.RegularExpressions.Regex("^(S|N){1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// One to nine digits, so leading zeros are allowed ("000123" passes) but an empty string
        /// or "1234567890" (ten digits) fails.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_NumeroNotaFiscal_Regex
            = new System.Text.RegularExpressions.Regex("^\\d{1,9}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// One to six digits with no decimal point: "150" passes, "1.5" and "1000000" fail.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_QuantidadeMedicamento_Regex
            = new System.Text.RegularExpressions.Regex("^\\d{1,6}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Any one to ten characters, line breaks included because of Singleline; "AB-12" passes,
        /// the empty string fails.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_Notificacao_Regex
            = new System.Text.RegularExpressions.Regex("^.{1,10}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// A literal 1 followed by exactly 12 digits, 13 characters in all: "1000000000000" passes,
        /// "2000000000000" and "100000000000" fail.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_RegistroMS_Regex
            = new System.Text.RegularExpressions.Regex("^[1]{1}[0-9]{12}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Exactly five digits: "01234" passes, "1234" fails.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_CodigoDCB_Regex
            = new System.Text.RegularExpressions.Regex("^\\d{5}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// The lower bound is zero, so an empty name passes; 101 characters fail.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_Nome_Regex
            = new System.Text.RegularExpressions.Regex("^.{0,100}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Any 1 to 30 characters. This pattern is also used for the prescriber's professional
        /// register number.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_NumeroDocumento_Regex
            = new System.Text.RegularExpressions.Regex("^.{1,30}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Any 1 to 10 characters; an empty lot number fails.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_Lote_Regex
            = new System.Text.RegularExpressions.Regex("^.{1,10}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// A dot and at least one decimal digit are required: "12.5" and "1234567890.1234" pass,
        /// while "12", "12,5" and "12.12345" fail.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_QuantidadeInsumo_Regex
            = new System.Text.RegularExpressions.Regex("^\\d{1,10}\\.\\d{1,4}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Same shape as the insumo quantity but up to 13 integer digits before the dot and one to
        /// four after it.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_QuantidadeDeInsumoPorUnidadeFarmacotecnica_Regex
            = new System.Text.RegularExpressions.Regex("^\\d{1,13}\\.\\d{1,4}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Exactly one digit after the dot: "12.5" passes, "12" and "12.50" fail, and at most four
        /// digits may come before it.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_QuantidadeDeUnidadesFarmacotecnicas_Regex
            = new System.Text.RegularExpressions.Regex("^\\d{1,4}\\.\\d{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// One character from 1 to 4; "0", "5" and "12" fail.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_TipoReceituario_Regex
            = new System.Text.RegularExpressions.Regex("^[1-4]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        private static System.Text.RegularExpressions.Regex st_TipoUsoMedicamento_Regex
            = new System.Text.RegularExpressions.Regex("^[1-2]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        private static System.Text.RegularExpressions.Regex st_TipoOperacaoNotaFiscal_Regex
            = new System.Text.RegularExpressions.Regex("^[1-3]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Whole-value match, case-insensitive: "crmv" passes, "CRMX" fails.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_ConselhoProfissional_Regex
            = new System.Text.RegularExpressions.Regex("^(CRM|CRMV|CRO)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Accepts the 27 two-letter codes listed, in any letter case; anything longer, such as "SP
        /// " with a trailing space, fails, which is why callers trim first.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_UF_Regex
            = new System.Text.RegularExpressions.Regex("^(AC|AL|AM|AP|BA|CE|DF|ES|GO|MA|MG|MS|MT|PA|PB|PE|PI|PR|RJ|RN|RO|RR|RS|SC|SE|SP|TO)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        private static System.Text.RegularExpressions.Regex st_TipoMotivoPerda_Regex
            = new System.Text.RegularExpressions.Regex("^[1-4]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        private static System.Text.RegularExpressions.Regex st_TipoUnidadeInsumo_Regex
            = new System.Text.RegularExpressions.Regex("^[1-3]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        private static System.Text.RegularExpressions.Regex st_TipoUnidadeFarmacotecnica_Regex
            = new System.Text.RegularExpressions.Regex("^[1-4]{1}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// The alternation is anchored at both ends, so each code must be the whole value: "39" and
        /// "10" pass, but "3" or "9" on their own fail.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_TipoDocumento_Regex
            = new System.Text.RegularExpressions.Regex("^(1|2|39|4|5|6|7|8|38|10|11|40|13|14|19|20|21|22|50)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Whole-value, case-insensitive match against the listed issuing bodies: "SSP" and "ssp"
        /// pass, "SSP-SP" fails. Callers pass the value through XmlAdapter.TrimToLetters before it
        /// reaches this check.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_OrgaoExpedidor_Regex
            = new System.Text.RegularExpressions.Regex("^(CRA|CRE|CREA|CRF|DGPC|DPF|IDAMP|IFP|IN|JUNTA|MAER|MEX|MM|OAB|SEJSP|SES|SESP|SJS|SJTC|SSIPT|SSP|VACIV|VAMEN|PM|ITB|CRM|CBM|DIC|CFP|CRO|COREN|CFN|MRE|CRCI|CRB|CRN|CFE|CRC|CRP|CRQ|ANVISA|GOVEST|PREF|CRBM|IPF|CREFITO|CRMV|MTE|CRFA|CORECON)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Zero to 200 characters of any kind.
        /// </summary>
        private static System.Text.RegularExpressions.Regex st_DescricaoValidacao_Regex
            = new System.Text.RegularExpressions.Regex("^.{0,200}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Lookup from field kind to pattern, filled once in the static constructor and afterwards
        /// only read by Validate_SimpleType.
        /// </summary>
        private static Dictionary<SimpleTypes, System.Text.RegularExpressions.Regex> mobjSimpleTypes_Regex_Map = null;
        /// <summary>
        /// Lookup from field kind to a message template whose {0} receives the rejected input.
        /// </summary>
        private static Dictionary<SimpleTypes, string> mobjSimpleTypes_StringFormat_Map = null;

        #endregion


        /// <summary>
        /// Runs after the static field initializers, so every regex field is already built when the
        /// maps are filled; the maps start as null and exist only once this body has run.
        /// </summary>
        static XmlAdapterValidator()
        {
            // Both maps are created before any entry is added; the same key is never assigned
            // twice here, so each entry holds the value written below.
            mobjSimpleTypes_Regex_Map = new Dictionary<SimpleTypes, Regex>();
            mobjSimpleTypes_StringFormat_Map = new Dictionary<SimpleTypes, string>();

            mobjSimpleTypes_Regex_Map[SimpleTypes.st_data] = st_data_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_CPF] = st_CPF_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_CNPJ] = st_CNPJ_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_simNao] = st_simNao_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_NumeroNotaFiscal] = st_NumeroNotaFiscal_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_QuantidadeMedicamento] = st_QuantidadeMedicamento_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_Notificacao] = st_Notificacao_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_RegistroMS] = st_RegistroMS_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_CodigoDCB] = st_CodigoDCB_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_Nome] = st_Nome_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_NumeroDocumento] = st_NumeroDocumento_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_Lote] = st_Lote_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_QuantidadeInsumo] = st_QuantidadeInsumo_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_QuantidadeDeInsumoPorUnidadeFarmacotecnica] = st_QuantidadeDeInsumoPorUnidadeFarmacotecnica_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_QuantidadeDeUnidadesFarmacotecnicas] = st_QuantidadeDeUnidadesFarmacotecnicas_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoReceituario] = st_TipoReceituario_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoUsoMedicamento] = st_TipoUsoMedicamento_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoOperacaoNotaFiscal] = st_TipoOperacaoNotaFiscal_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_ConselhoProfissional] = st_ConselhoProfissional_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_UF] = st_UF_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoMotivoPerda] = st_TipoMotivoPerda_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoUnidadeInsumo] = st_TipoUnidadeInsumo_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoUnidadeFarmacotecnica] = st_TipoUnidadeFarmacotecnica_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_TipoDocumento] = st_TipoDocumento_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_OrgaoExpedidor] = st_OrgaoExpedidor_Regex;
            mobjSimpleTypes_Regex_Map[SimpleTypes.st_DescricaoValidacao] = st_DescricaoValidacao_Regex;

            // Every template has a single {0} slot that string.Format fills with the raw input
            // value.
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_data] = "Formato da data ({0}) inválido.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_CPF] = "Formato de CPF ({0}) inválido. O CPF deve possuir 11 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_CNPJ] = "Formato do CNPJ ({0}) inválido. O CNPJ deve possuir 14 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_simNao] = "Valor ({0}) inválido. São aceitos apenas os seguintes valores: (S, N).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_NumeroNotaFiscal] = "Número da nota fiscal ({0}) inválido. O número da nota fiscal deve possuir de 1 a 9 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_QuantidadeMedicamento] = "Quantidade ({0}) inválida. A quantidade deve possuir de 1 a 6 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_Notificacao] = "Número da notificação ({0}) inválida. O número da notificação deve possuir de 1 a 10 letras ou números.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_RegistroMS] = "Registro MS ({0}) inválido. O registro MS deve possuir 12 digitos numéricos, sendo que o primeiro digito deve ser obrigatóriamente o valor 1 (Ex.: 1XXXXXXXXXXX)";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_CodigoDCB] = "Código DCB ({0}) inválido. O código DCB deve possuir de 5 digitos numéricos.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_Nome] = "Nome com formato ({0}) inválido. O nome deve possuir de até 100 caractéres.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_NumeroDocumento] = "Número de documento ({0}) inválido. O número de documento deve possuir de 1 a 30 caractéres.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_Lote] = "Lote ({0}) inválido. O lote deve possuir de 1 a 10 caractéres.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_QuantidadeInsumo] = "Quantidade ({0}) inválida. A quantidade deve ser um número decimal com no máximo 4 casas depois da virgula.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_QuantidadeDeInsumoPorUnidadeFarmacotecnica] = "Quantidade ({0}) inválida. A quantidade deve ser um número decimal com no máximo 4 casas depois da virgula.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_QuantidadeDeUnidadesFarmacotecnicas] = "Quantidade ({0}) inválida. A quantidade deve ser um número decimal com no máximo 1 casa depois da virgula.";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoReceituario] = "Tipo da receita ({0}) inválida. O valor da receita deve ser: (1 até 4).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoUsoMedicamento] = "Tipo do uso do medicamento ({0}) inválido. O valor do tipo do uso do medicamento deve ser: (1 ou 2).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoOperacaoNotaFiscal] = "Tipo da operação ({0}) da nota fiscal inválida. O valor do tipo da operação da nota fiscal deve ser: (1, 2 ou 3).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_ConselhoProfissional] = "Conselho profissional ({0}) inválido. O valor do conselho profissional deve ser: (CRM, CRMV ou CRO).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_UF] = "UF ({0}) inválida. O valor da UF  deve ser: (AC, AL, AM, AP, BA, CE, DF, ES, GO, MA, MG, MS, MT, PA, PB, PE, PI, PR, RJ, RN, RO, RR, RS, SC, SE, SP ou TO)";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoMotivoPerda] = "Tipo do motivo da perda ({0}) inválido. O valor do tipo do motivo da perda deve ser: (1, 2, 3 ou 4).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoUnidadeInsumo] = "Tipo da unidade ({0}) inválido. O valor do tipo da unidade do insumo deve ser: (1, 2 ou 3).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoUnidadeFarmacotecnica] = "Tipo da unidade farmacotécnica ({0}) inválida. O valor do tipo da unidade do insumo deve ser: (1, 2 ou 3).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_TipoDocumento] = "Tipo de documento ({0}) inválido. O valor do tipo de documento deve ser: (1, 2, 39, 4, 5, 6, 7, 8, 38, 10, 11, 40, 13, 14, 19, 20, 21, 22 ou 50).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_OrgaoExpedidor] = "Orgão expedidor ({0}) inválido. O orgão expedidor deve ser: (CRA, CRE, CREA, CRF, DGPC, DPF, IDAMP, IFP, IN, JUNTA, MAER, MEX, MM, OAB, SEJSP, SES, SESP, SJS, SJTC, SSIPT, SSP, VACIV, VAMEN, PM, ITB, CRM, CBM, DIC, CFP, CRO, COREN, CFN, MRE, CRCI, CRB, CRN, CFE, CRC, CRP, CRQ, ANVISA, GOVEST, PREF, CRBM, IPF, CREFITO, CRMV, MTE, CRFA ou CORECON).";
            mobjSimpleTypes_StringFormat_Map[SimpleTypes.st_DescricaoValidacao] = "Erro no tamanho da descrição da validação: \"({0})\". A descrição da validação deve possuir no máximo 200 caractéres.";
        }

        /// <summary>
        /// Returns true when input fully matches the pattern for simpleType; otherwise returns
        /// false and writes a message to errorMessage. On success errorMessage is left as it was,
        /// so a caller sharing one variable across calls keeps the last failure's text. IsMatch
        /// throws ArgumentNullException for a null input, so callers must pass a non-null string.
        /// </summary>
        public static bool Validate_SimpleType(SimpleTypes simpleType, string input, ref string errorMessage)
        {
            // Erro
            if (!mobjSimpleTypes_Regex_Map.ContainsKey(simpleType))
            {
                // Reached only for a SimpleTypes value cast from an integer outside the declared
                // members, since every declared member has a map entry.
                errorMessage = string.Format("Não existe validador para o tipo '{0}'.", simpleType.ToString());
                return false;
            }

            if (!mobjSimpleTypes_Regex_Map[simpleType].IsMatch(input))
            {
                // Kept separate from the regex lookup because the two maps are independent; for
                // the declared members both always have entries.
                if (!mobjSimpleTypes_StringFormat_Map.ContainsKey(simpleType))
                {
                    errorMessage = string.Format("Não existe mensagem de erro para o tipo '{0}'.", simpleType.ToString());
                    return false;
                }

                var format = mobjSimpleTypes_StringFormat_Map[simpleType];
                // Example: st_CPF with input "123" gives "Formato de CPF (123) inválido. O CPF
                // deve possuir 11 digitos numéricos.". The input is substituted as an argument, so
                // braces inside it are not parsed as format items.
                errorMessage = string.Format(format, input);

                return false;
            }

          return true;
        }

        #region Validate_ComplexTypes

        /// <summary>
        /// Checks the invoice number, then the origin and destination CNPJs, and stops at the first
        /// failure, leaving that failure's message in errorMessage. The CNPJ equality check runs
        /// last, so it only compares values that are already known to be 14 digits.
        /// </summary>
        private bool Validate_ct_NotaFiscal(ref string errorMessage, string numeroNotaFiscal, string tipoOperacaoNotaFiscal, string dataNotaFiscal, string cnpjOrigem, string cnpjDestino)
        {
            #region numeroNotaFiscal
            if (!Validate_SimpleType(SimpleTypes.st_NumeroNotaFiscal, numeroNotaFiscal, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region cnpjOrigem
            if (!Validate_SimpleType(SimpleTypes.st_CNPJ, cnpjOrigem, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region cnpjDestino
            if (!Validate_SimpleType(SimpleTypes.st_CNPJ, cnpjDestino, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region tipoOperacaoNotaFiscal
            // Só pode ser orígem, destino diferente.
            if (cnpjDestino == cnpjOrigem)
            {
                errorMessage = string.Format("CNPJ de origem ({0}) não pode ser igual ao CNPJ de destino ({1}).", cnpjOrigem, cnpjDestino);
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Checks the registration number, then the lot, then the quantity, stopping at the first
        /// failure so only that field's message survives in errorMessage.
        /// </summary>
        private bool Validate_ct_Medicamento(ref string errorMessage, string registroMSMedicamento, string numeroLoteMedicamento, string quantidadeMedicamento)
        {
            #region registroMSMedicamento
            if (!Validate_SimpleType(SimpleTypes.st_RegistroMS, registroMSMedicamento, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region numeroLoteMedicamento
            if (!Validate_SimpleType(SimpleTypes.st_Lote, numeroLoteMedicamento, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region quantidadeMedicamento
            // The quantity arrives as the caller's ToString() of a number, so it must print as one
            // to six plain digits to pass.
            if (!Validate_SimpleType(SimpleTypes.st_QuantidadeMedicamento, quantidadeMedicamento, ref errorMessage))
            {
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Checks the DCB code, the lot and the supplier CNPJ in that order, returning false at the
        /// first failure.
        /// </summary>
        private bool Validate_ct_Insumo(ref string errorMessage, string codigoInsumo, string numeroLoteInsumo, string insumoCNPJFornecedor)
        {
            #region codigoInsumo
            if (!Validate_SimpleType(SimpleTypes.st_CodigoDCB, codigoInsumo, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region numeroLoteInsumo
            if (!Validate_SimpleType(SimpleTypes.st_Lote, numeroLoteInsumo, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region insumoCNPJFornecedor
            if (!Validate_SimpleType(SimpleTypes.st_CNPJ, insumoCNPJFornecedor, ref errorMessage))
            {
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Checks name, document type, document number, issuing body and issuing state in that
        /// order, returning false at the first failure. An empty name passes, because the Nome
        /// pattern allows zero characters.
        /// </summary>
        private bool Validate_ct_Comprador(ref string errorMessage, string nomeComprador, string tipoDocumento, string numeroDocumento, string orgaoExpedidor, string UFEmissaoDocumento)
        {
            #region nomeComprador
            if (!Validate_SimpleType(SimpleTypes.st_Nome, nomeComprador, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region tipoDocumento
            if (!Validate_SimpleType(SimpleTypes.st_TipoDocumento, tipoDocumento, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region numeroDocumento
            if (!Validate_SimpleType(SimpleTypes.st_NumeroDocumento, numeroDocumento, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region orgaoExpedidor
            if (!Validate_SimpleType(SimpleTypes.st_OrgaoExpedidor, orgaoExpedidor, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region UFEmissaoDocumento
            if (!Validate_SimpleType(SimpleTypes.st_UF, UFEmissaoDocumento, ref errorMessage))
            {
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Checks name, register number, council and council state in that order, returning false
        /// at the first failure. The register number uses the generic 1-to-30-character document
        /// number pattern.
        /// </summary>
        private bool Validate_ct_Prescritor(ref string errorMessage, string nomePrescritor, string numeroRegistroProfissional, string conselhoProfissional, string UFConselho)
        {
            #region nomePrescritor
            if (!Validate_SimpleType(SimpleTypes.st_Nome, nomePrescritor, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region numeroRegistroProfissional
            if (!Validate_SimpleType(SimpleTypes.st_NumeroDocumento, numeroRegistroProfissional, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region conselhoProfissional
            if (!Validate_SimpleType(SimpleTypes.st_ConselhoProfissional, conselhoProfissional, ref errorMessage))
            {
                return false;
            }
            #endregion

            #region UFConselho
            if (!Validate_SimpleType(SimpleTypes.st_UF, UFConselho, ref errorMessage))
            {
                return false;
            }
            #endregion

            return true;
        }

        #endregion

        /// <summary>
        /// Builds an error record from a message and the offending object, and adds it only if the
        /// list does not already contain an equal entry. Whether two records count as equal depends
        /// on how XmlValidationError defines equality.
        /// </summary>
        private void AddValidationError(List<XmlValidationError> validationErrorsList, string errorMessage, object errorData)
        {
            var validationError = new XmlValidationError();
            validationError.Description = errorMessage;
            validationError.ErrorData = errorData;

            if (!validationErrorsList.Contains(validationError))
            {
                validationErrorsList.Add(validationError);
            }
        }

        /// <summary>
        /// Loads every record kind tied to topMessage and runs the field and group checks on each
        /// record. All checks share one errorMessage variable: each failing call overwrites it,
        /// passing calls leave it unchanged, and the boolean results are not collected.
        /// </summary>
        public List<XmlValidationError> Validate(TopMessage topMessage)
        {
            #region Fetch

            // Eight independent fetches, four for medicines and four for chemical inputs, each
            // split into purchase, sale, transfer and loss.
            var objPurchaseMedicineList = ViewPurchaseMedicine.SelectByMessage(topMessage);
            var objSellMedicineList = ViewSellMedicine.SelectByMessage(topMessage);
            var objTransferMedicineList = ViewTransferMedicine.SelectByMessage(topMessage);
            var objLostMedicineList = ViewLostMedicine.SelectByMessage(topMessage);

            var objPurchaseChemistryList = ViewPurchaseChemistry.SelectByMessage(topMessage);
            var objSellChemistryList = ViewSellChemistry.SelectByMessage(topMessage);
            var objTransferChemistryList = ViewTransferChemistry.SelectByMessage(topMessage);
            var objLostChemistryList = ViewLostChemistry.SelectByMessage(topMessage);

            #endregion

            // Starts empty and is passed by reference to every check below, so after the loops it
            // holds only the most recent failure message, or stays empty if nothing failed.
            var errorMessage = string.Empty;

            // Purchases are checked at two levels: the invoice header (number and both CNPJs) and
            // the medicine line (registration, lot, quantity). The CNPJs and registration pass
            // through XmlAdapter.RemoveSymbols and are then trimmed, because the digit-only
            // patterns reject any separator or space.
            foreach (var objPurchaseMedicine in objPurchaseMedicineList)
            {
                // Validate_ct_NotaFiscal
                Validate_ct_NotaFiscal(ref errorMessage,
                    objPurchaseMedicine.TicketSaleNumber.ToString().Trim(), 
                    objPurchaseMedicine.TicketSaleOperationType.ToString(), 
                    objPurchaseMedicine.TicketSaleDate.ToString("yyyy-MM-dd"), 
                    XmlAdapter.RemoveSymbols(objPurchaseMedicine.TicketSaleOriginCNPJ).Trim(), 
                    XmlAdapter.RemoveSymbols(objPurchaseMedicine.TicketSaleDestinyCNPJ).Trim());

                // Validate_ct_Medicamento 
                Validate_ct_Medicamento(ref errorMessage, 
                    XmlAdapter.RemoveSymbols(objPurchaseMedicine.ProductMS).Trim(), 
                    objPurchaseMedicine.ManufactureGroupNumber.Trim(), 
                    objPurchaseMedicine.PurchaseLength.ToString());
            }

            // Sales have no invoice, so the prescription type, notification number and use type
            // are checked one by one before the prescriber, buyer and medicine groups. The
            // notification number is trimmed before RemoveSymbols here, while the other inputs
            // trim afterwards.
            foreach (var objSellMedicine in objSellMedicineList)
            {
                Validate_SimpleType(SimpleTypes.st_TipoReceituario, objSellMedicine.PrescriptionType.ToString(), ref errorMessage);
                Validate_SimpleType(SimpleTypes.st_Notificacao, XmlAdapter.RemoveSymbols(objSellMedicine.PrescriptionNumber.Trim()), ref errorMessage);
                Validate_SimpleType(SimpleTypes.st_TipoUsoMedicamento, objSellMedicine.UseType.ToString(), ref errorMessage);

                // The professional register number is numeric on the record and is turned into
                // text with ToString() before being trimmed and checked against the
                // 1-to-30-character pattern.
                Validate_ct_Prescritor(ref errorMessage,
                    objSellMedicine.DoctorName.Trim(),
                    objSellMedicine.DoctorProfessionalRegister.ToString().Trim(),
                    objSellMedicine.DoctorProfessionalConcil.Trim(),
                    objSellMedicine.DoctorProfessionalConcil.Trim());
                
                // The document type is an integer printed as text, so it must print as one of the
                // codes in the st_TipoDocumento list. The issuing body goes through
                // XmlAdapter.TrimToLetters before its whole-value match.
                Validate_ct_Comprador(ref errorMessage, 
                    objSellMedicine.CustomerName.Trim(), 
                    objSellMedicine.CustomerDocumentType.ToString().Trim(), 
                    objSellMedicine.CustomerDocumentNumber.Trim(), 
                    XmlAdapter.TrimToLetters(objSellMedicine.CustomerDispatcher.Trim()), 
                    objSellMedicine.CustomerDocumentState.Trim());

                Validate_ct_Medicamento(ref errorMessage, 
                    XmlAdapter.RemoveSymbols(objSellMedicine.ProductMs).Trim(), 
                    objSellMedicine.ManufactureGroupNumber.Trim(), 
                    objSellMedicine.SellLength.ToString());
            }           

            // Transfers use the same invoice and medicine checks as purchases, with TransferLength
            // as the quantity that must print as one to six digits.
            foreach (var objTransferMedicine in objTransferMedicineList)
            { 
                // Validate_ct_NotaFiscal 
                Validate_ct_NotaFiscal(ref errorMessage,
                    objTransferMedicine.TicketSaleNumber.ToString().Trim(),
                    objTransferMedicine.TicketSaleOperationType.ToString(), 
                    objTransferMedicine.TicketSaleDate.ToString("yyyy-MM-dd"), 
                    XmlAdapter.RemoveSymbols(objTransferMedicine.TicketSaleOriginCNPJ).Trim(), 
                    XmlAdapter.RemoveSymbols(objTransferMedicine.TicketSaleDestinyCNPJ).Trim());

                // Validate_ct_Medicamento 
                Validate_ct_Medicamento(ref errorMessage, 
                    XmlAdapter.RemoveSymbols(objTransferMedicine.ProductMs).Trim(), 
                    objTransferMedicine.ManufactureGroupNumber.Trim(), 
                    objTransferMedicine.TransferLength.ToString());
            }

            // Losses have no invoice; the motive must print as a single digit 1 to 4, and then the
            // medicine line is checked.
            foreach (var objLostMedicine in objLostMedicineList)
            {
                Validate_SimpleType(SimpleTypes.st_TipoMotivoPerda, objLostMedicine.Motive.ToString(), ref errorMessage);
                
                // Validate_ct_Medicamento 
                Validate_ct_Medicamento(ref errorMessage, 
                    XmlAdapter.RemoveSymbols(objLostMedicine.ProductMs).Trim(), 
                    objLostMedicine.ManufactureGroupNumber.Trim(), 
                    objLostMedicine.LostLength.ToString());
            }

            // Chemical purchases check the invoice header, then the insumo group (DCB code, lot,
            // supplier CNPJ), then quantity and unit type separately.
            foreach (var objPurchaseChemistry in objPurchaseChemistryList)
            { 
                // Validate_ct_NotaFiscal 
                Validate_ct_NotaFiscal(ref errorMessage,
                    objPurchaseChemistry.TicketSaleNumber.ToString().Trim(),
                    objPurchaseChemistry.TicketSaleOperationType.ToString(),
                    objPurchaseChemistry.TicketSaleDate.ToString("yyyy-MM-dd"), 
                    XmlAdapter.RemoveSymbols(objPurchaseChemistry.TicketSaleOriginCNPJ).Trim(), 
                    XmlAdapter.RemoveSymbols(objPurchaseChemistry.TicketSaleDestinyCNPJ).Trim());
                
                // Validate_ct_Insumo 
                Validate_ct_Insumo(ref errorMessage, 
                    XmlAdapter.RemoveSymbols(objPurchaseChemistry.CodeDCB).Trim(), 
                    objPurchaseChemistry.ManufactureGroupNumber.Trim(), 
                    XmlAdapter.RemoveSymbols(objPurchaseChemistry.SupplierCNPJ).Trim());

                // The quantity goes through XmlAdapter.FormatDecimal, and the result must contain
                // a dot with one to four decimals, for example "250.0000" or "0.5".
                Validate_SimpleType(SimpleTypes.st_QuantidadeInsumo, XmlAdapter.FormatDecimal(objPurchaseChemistry.PurchaseLength), ref errorMessage);
                Validate_SimpleType(SimpleTypes.st_TipoUnidadeInsumo, objPurchaseChemistry.PurchaseMeasureType.ToString(), ref errorMessage);
            }

            // Chemical sales check the prescription fields, the prescriber, the buyer and the
            // insumo group, then four quantity and unit fields. Here the council state comes from
            // DoctorConcilState.
            foreach (var objSellChemistry in objSellChemistryList)
            {
                Validate_SimpleType(SimpleTypes.st_TipoReceituario, objSellChemistry.PrescriptionType.ToString(), ref errorMessage);
                // PrescriptionNumber is turned into text with ToString() and trimmed; unlike the
                // medicine sale, it is not passed through RemoveSymbols.
                Validate_SimpleType(SimpleTypes.st_Notificacao, objSellChemistry.PrescriptionNumber.ToString().Trim(), ref errorMessage);
                Validate_SimpleType(SimpleTypes.st_TipoUsoMedicamento, objSellChemistry.UseType.ToString(), ref errorMessage);

                Validate_ct_Prescritor(ref errorMessage,
                    objSellChemistry.DoctorName.Trim(),
                    objSellChemistry.DoctorProfessionalRegister.ToString().Trim(),
                    objSellChemistry.DoctorProfessionalConcil.Trim(),
                    objSellChemistry.DoctorConcilState.Trim());

                Validate_ct_Comprador(ref errorMessage,
                    objSellChemistry.CustomerName.Trim(),
                    objSellChemistry.CustomerDocumentType.ToString(),
                    objSellChemistry.CustomerDocumentNumber.Trim(),
                    XmlAdapter.TrimToLetters(objSellChemistry.CustomerDispatcher.Trim()),
                    objSellChemistry.CustomerDocumentState.Trim());

                // Validate_ct_Insumo 
                Validate_ct_Insumo(ref errorMessage, 
                    XmlAdapter.RemoveSymbols(objSellChemistry.CodeDcb).Trim(), 
                    objSellChemistry.ManufactureGroupNumber.Trim(), 
                    XmlAdapter.RemoveSymbols(objSellChemistry.SupplierCnpj).Trim());

                // The per-unit quantity allows up to 13 integer digits and up to four decimals, so
                // larger amounts fit than with the plain insumo quantity pattern.
                Validate_SimpleType(SimpleTypes.st_QuantidadeDeInsumoPorUnidadeFarmacotecnica, XmlAdapter.FormatDecimal(objSellChemistry.SellLength), ref errorMessage);
                Validate_SimpleType(SimpleTypes.st_TipoUnidadeInsumo, objSellChemistry.SellMeasureType.ToString(), ref errorMessage);
                Validate_SimpleType(SimpleTypes.st_TipoUnidadeFarmacotecnica, objSellChemistry.SellSubMeasureType.ToString(), ref errorMessage);
                // The "0.0" format argument is paired with a pattern that needs exactly one
                // decimal digit: "3.0" passes, "3" and "3.00" fail.
                Validate_SimpleType(SimpleTypes.st_QuantidadeDeUnidadesFarmacotecnicas, XmlAdapter.FormatDecimal(objSellChemistry.SellSubLength, "0.0"), ref errorMessage); 
            }
            
            // Chemical transfers repeat the purchase checks: invoice header, insumo group, then a
            // quantity with up to four decimals and a unit type from 1 to 3.
            foreach (var objTransferChemistry in objTransferChemistryList)
            { 
                // Validate_ct_NotaFiscal 
                Validate_ct_NotaFiscal(ref errorMessage,
                    objTransferChemistry.TicketSaleNumber.ToString().Trim(),
                    objTransferChemistry.TicketSaleOperationType.ToString(),
                    objTransferChemistry.TicketSaleDate.ToString("yyyy-MM-dd"), 
                    XmlAdapter.RemoveSymbols(objTransferChemistry.TicketSaleOriginCNPJ).Trim(), 
                    XmlAdapter.RemoveSymbols(objTransferChemistry.TicketSaleDestinyCNPJ).Trim());
                
                // Validate_ct_Insumo 
                Validate_ct_Insumo(ref errorMessage, 
                    XmlAdapter.RemoveSymbols(objTransferChemistry.CodeDCB).Trim(), 
                    objTransferChemistry.ManufactureGroupNumber.Trim(), 
                    XmlAdapter.RemoveSymbols(objTransferChemistry.SupplierCNPJ).Trim());

                Validate_SimpleType(SimpleTypes.st_QuantidadeInsumo, XmlAdapter.FormatDecimal(objTransferChemistry.TransferLength), ref errorMessage);
                Validate_SimpleType(SimpleTypes.st_TipoUnidadeInsumo, objTransferChemistry.TransferMeasureType.ToString(), ref errorMessage);   
            }
            
            // Chemical losses check the motive, the insumo group, the quantity and unit type, and
            // then the supplier CNPJ on its own.
            foreach (var objLostChemistry in objLostChemistryList)
            {
                Validate_SimpleType(SimpleTypes.st_TipoMotivoPerda, objLostChemistry.Motive.ToString(), ref errorMessage);
               
                // Validate_ct_Insumo 
                Validate_ct_Insumo(ref errorMessage, 
                    XmlAdapter.RemoveSymbols(objLostChemistry.CodeDCB), 
                    objLostChemistry.ManufactureGroupNumber.Trim(), 
                    XmlAdapter.RemoveSymbols(objLostChemistry.SupplierCNPJ).Trim());

                Validate_SimpleType(SimpleTypes.st_QuantidadeInsumo, XmlAdapter.FormatDecimal(objLostChemistry.LostLength), ref errorMessage);
                Validate_SimpleType(SimpleTypes.st_TipoUnidadeInsumo, objLostChemistry.LostMeasureType.ToString(), ref errorMessage);
                Validate_SimpleType(SimpleTypes.st_CNPJ, XmlAdapter.RemoveSymbols(objLostChemistry.SupplierCNPJ).Trim(), ref errorMessage);
            }
            // The method returns null; the checks above report only through the shared
            // errorMessage variable.
            return null;
        }
    }
}
