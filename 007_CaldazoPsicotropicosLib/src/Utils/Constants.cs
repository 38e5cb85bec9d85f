/*
 * Holds the fixed code tables the library uses for controlled-drug records: enums for log types,
 * movements and versions, integer role values, and ConstantsList tables that pair a Portuguese
 * display label with a stored code. Several tables take their codes from nested classes of static
 * readonly shorts, so a change to a field also changes the list built from it. The same number can
 * mean different things in different tables, and the same meaning can carry different numbers. A
 * value therefore only makes sense together with the table it came from.
 */
using TalnoZa;

namespace Caldazo.Psicotropicos.Lib.Utils
{
    /// <summary>
    /// All members are static, const or nested types, so they are reached through the class name,
    /// for example Constants.ROLE_MEDICINE.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Members take the default ordinals in declaration order, so Adjust is 0, Purchase 1, Sell
        /// 2, Transfer 3 and Lost 4, the same numbers that CorrectionMovimentationTypes uses for
        /// the last four.
        /// </summary>
        public enum EnumOperationLogType { Adjust, Purchase, Sell, Transfer, Lost }
        public enum EnumNatureLogType { Insert, Updade, Delete, Login }
        /// <summary>
        /// Ordinals are Inventory 0, Purchase 1, Sell 2, Transfer 3 and Lost 4, which line up with
        /// CorrectionMovimentationTypes, while OPERATION_TYPES_CONST numbers transfer 2 and sale 3.
        /// </summary>
        public enum EnumMovimentation { Inventory, Purchase, Sell, Transfer, Lost }
        /// <summary>
        /// Numbering starts at 1, so default(EnumVersionType), which is 0, is not one of the named
        /// members.
        /// </summary>
        public enum EnumVersionType { Default = 1, Covisa = 2 }

        // Constantes para utilização dos produtos em antibioticos
        public enum EnumMovimentationType { Psychotropic, Antibiotics }

        /// <summary>
        /// The role values 1, 2 and 4 are distinct powers of two, so each occupies its own bit, and
        /// a combined value such as 1 | 4 = 5 can still be split back into its roles.
        /// </summary>
        public const int ROLE_MEDICINE = 1;
        public const int ROLE_CHEMISTRY = 2;
        public const int ROLE_ANTIBIOTIC = 4;

        public static readonly ConstantsList MESSAGE_LEVEL_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("", 1),
            new ConstantsList.NameValue("", 2),
            new ConstantsList.NameValue("", 3),
            new ConstantsList.NameValue("", 4),
            new ConstantsList.NameValue("ENVIO", 5)
        });

        /// <summary>
        /// Codes are neither consecutive nor in ascending order: 39, 38 and 40 sit among 1–14, and
        /// numbers such as 3, 9 and 12 are absent. A code therefore cannot be derived from an
        /// entry's position in the list.
        /// </summary>
        public static readonly ConstantsList DOCUMENT_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("CARTEIRA DE REGISTRO PROFISSIONAL", 1),
            new ConstantsList.NameValue("CARTEIRA DE IDENTIDADE", 2),
            new ConstantsList.NameValue("AUTORIZAÇÃO ESPECIAL DE FUNCIONAMENTO", 39),
            new ConstantsList.NameValue("PEDIDO DE AUTORIZAÇÃO DE TRABALHO", 4),
            new ConstantsList.NameValue("CERTIDÃO DE NASCIMENTO", 5),
            new ConstantsList.NameValue("CERTIDÃO DE CASAMENTO", 6),
            new ConstantsList.NameValue("CERTIFICADO DE RESERVISTA", 7),
            new ConstantsList.NameValue("CARTA PATENTE", 8),
            new ConstantsList.NameValue("AUTORIZAÇÃO DE FUNCIONAMENTO DE EMPRESA", 38),
            new ConstantsList.NameValue("CERTIFICADO DE DISPENSA DE INCORPORAÇÃO", 10),
            new ConstantsList.NameValue("CARTEIRA DE IDENTIDADE DO ESTRANGEIRO", 11),
            new ConstantsList.NameValue("AUTORIZAÇÃO ESPECIAL SIMPLIFICADA", 40),
            new ConstantsList.NameValue("PASSAPORTE", 13),
            new ConstantsList.NameValue("PROTOCOLO DA POLÍCIA FEDERAL", 14),
            new ConstantsList.NameValue("INSCRIÇÃO ESTADUAL", 19),
            new ConstantsList.NameValue("INSCRIÇÃO MUNICIPAL", 20),
            new ConstantsList.NameValue("ALVARÁ/LICENÇA SANITÁRIA MUNICIPAL", 21),
            new ConstantsList.NameValue("ALVARÁ/LICENÇA SANITÁRIA ESTADUAL", 22),
            new ConstantsList.NameValue("CARTEIRA DE TRABALHO E PREVIDÊNCIA SOCIAL", 50),
            new ConstantsList.NameValue("CADASTRO NACIONAL DE PESSOA JURIDICA", 62)
        });

        /// <summary>
        /// Each entry's value is the same text as its label, so what is stored for an issuer is the
        /// abbreviation string itself rather than a number.
        /// </summary>
        public static readonly ConstantsList DOCUMENT_DISPATCHER_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("CRA", "CRA"),
            new ConstantsList.NameValue("CRE", "CRE"),
            new ConstantsList.NameValue("CREA", "CREA"),
            new ConstantsList.NameValue("CRF", "CRF"),
            new ConstantsList.NameValue("DGPC", "DGPC"),
            new ConstantsList.NameValue("DPF", "DPF"),
            new ConstantsList.NameValue("IDAMP", "IDAMP"),
            new ConstantsList.NameValue("IFP", "IFP"),
            new ConstantsList.NameValue("IN", "IN"),
            new ConstantsList.NameValue("JUNTA", "JUNTA"),
            new ConstantsList.NameValue("MAER", "MAER"),
            new ConstantsList.NameValue("MEX", "MEX"),
            new ConstantsList.NameValue("MM", "MM"),
            new ConstantsList.NameValue("OAB", "OAB"),
            new ConstantsList.NameValue("SEJSP", "SEJSP"),
            new ConstantsList.NameValue("SES", "SES"),
            new ConstantsList.NameValue("SJS", "SJS"),
            new ConstantsList.NameValue("SJTC", "SJTC"),
            new ConstantsList.NameValue("SSIPT", "SSIPT"),
            new ConstantsList.NameValue("SSP", "SSP"),
            new ConstantsList.NameValue("VACIV", "VACIV"),
            new ConstantsList.NameValue("PM", "PM"),
            new ConstantsList.NameValue("ITB", "ITB"),
            new ConstantsList.NameValue("CRM", "CRM"),
            new ConstantsList.NameValue("CBM", "CBM"),
            new ConstantsList.NameValue("DIC", "DIC"),
            new ConstantsList.NameValue("CFP", "CFP"),
            new ConstantsList.NameValue("CRO", "CRO"),
            new ConstantsList.NameValue("COREN", "COREN"),
            new ConstantsList.NameValue("CFN", "CFN"),
            new ConstantsList.NameValue("MRE", "MRE"),
            new ConstantsList.NameValue("CRCI", "CRCI"),
            new ConstantsList.NameValue("CRB", "CRB"),
            new ConstantsList.NameValue("CRN", "CRN"),
            new ConstantsList.NameValue("CFE", "CFE"),
            new ConstantsList.NameValue("CRC", "CRC"),
            new ConstantsList.NameValue("CRP", "CRP"),
            new ConstantsList.NameValue("CRQ", "CRQ"),
            new ConstantsList.NameValue("ANVISA","ANVISA"),
            new ConstantsList.NameValue("GOVEST","GOVEST"),
            new ConstantsList.NameValue("PREF", "PREF"),
            new ConstantsList.NameValue("CRBM", "CRBM"),
            new ConstantsList.NameValue("IPF", "IPF"),
            new ConstantsList.NameValue("CREFITO", "CREFITO"),
            new ConstantsList.NameValue("CRMV", "CRMV"),
            new ConstantsList.NameValue("MTE", "MTE"),
            new ConstantsList.NameValue("CRFA", "CRFA"),
            new ConstantsList.NameValue("CORECON", "CORECON"),
            new ConstantsList.NameValue("SESP", "SESP"),
            new ConstantsList.NameValue("VAMEN", "VAMEN"),
            new ConstantsList.NameValue("SDS", "SDS"),
            new ConstantsList.NameValue("SRF", "SRF")
        });

        /// <summary>
        /// Codes run from 1 to 9 in list order with no gaps.
        /// </summary>
        public static readonly ConstantsList LOST_MOTIVES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Furto / Roubo", 1),
            new ConstantsList.NameValue("Avaria", 2),
            new ConstantsList.NameValue("Vencimento", 3),
            new ConstantsList.NameValue("Apreensão / Recolhimento pela Visa", 4),
            new ConstantsList.NameValue("Perda no processo", 5),
            new ConstantsList.NameValue("Coleta para controle de qualidade", 6),
            new ConstantsList.NameValue("Perda de exclusão da portaria 344", 7),
            new ConstantsList.NameValue("Por desvio de qualidade", 8),
            new ConstantsList.NameValue("Recolhimento do Fabricante", 9)
        });

        /// <summary>
        /// Here transfer is 2 and sale is 3, the reverse of CorrectionMovimentationTypes, where
        /// Sell is 2 and Transfer is 3. A code from one table must not be read against the other.
        /// </summary>
        public static readonly ConstantsList OPERATION_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Compra", 1),
            new ConstantsList.NameValue("Transferência", 2),
            new ConstantsList.NameValue("Venda", 3)
        });

        public static readonly ConstantsList PRESCRIPTION_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Receita Branca", 1),
            new ConstantsList.NameValue("Notificação Azul", 2),
            new ConstantsList.NameValue("Notificação Branca", 3),
            new ConstantsList.NameValue("Notificação Amarela", 4),
            new ConstantsList.NameValue("Receita Antimicrobiano em 2 vias", 5)
        });

        public static readonly ConstantsList PRESCRIPTION_USE_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Humano", 1),
            new ConstantsList.NameValue("Veterinario", 2)
        });

        /// <summary>
        /// Grama is 1 both here and in SUB_MEASURE_TYPES_CONST, but Mililitro is 2 here and 4
        /// there, so the two measure tables do not share codes.
        /// </summary>
        public static readonly ConstantsList MEASURE_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Grama", 1),
            new ConstantsList.NameValue("Mililitro", 2),
            new ConstantsList.NameValue("Unidade (U)", 3)
        });

        public static readonly ConstantsList SUB_MEASURE_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Grama", 1),
            new ConstantsList.NameValue("Cápsula", 2),
            new ConstantsList.NameValue("Comprimido", 3),
            new ConstantsList.NameValue("Mililitro", 4)
        });

        /// <summary>
        /// Code 0 is the combined case, covering both kinds that codes 1 and 2 name separately.
        /// </summary>
        public static readonly ConstantsList SENDER_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Medicamentos e Insumos", 0),
            new ConstantsList.NameValue("Medicamentos", 1),
            new ConstantsList.NameValue("Insumos", 2)
        });

        /// <summary>
        /// Codes 0–19 follow list order, with 0 meaning no list. The antibiotic entry jumps to 585,
        /// well outside that run.
        /// </summary>
        public static readonly ConstantsList LIST_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Nenhum", 0),
            new ConstantsList.NameValue("A1", 1),
            new ConstantsList.NameValue("A2", 2),
            new ConstantsList.NameValue("A3", 3),
            new ConstantsList.NameValue("B1", 4),
            new ConstantsList.NameValue("B2", 5),
            new ConstantsList.NameValue("C1", 6),
            new ConstantsList.NameValue("C2", 7),
            new ConstantsList.NameValue("C3", 8),
            new ConstantsList.NameValue("C4", 9),
            new ConstantsList.NameValue("C5", 10),
            new ConstantsList.NameValue("Adendos de A1", 11),
            new ConstantsList.NameValue("Adendos de A2", 12),
            new ConstantsList.NameValue("Adendos de B1", 13),
            new ConstantsList.NameValue("D1", 14),
            new ConstantsList.NameValue("D2", 15),
            new ConstantsList.NameValue("F1", 16),
            new ConstantsList.NameValue("F2", 17),
            new ConstantsList.NameValue("F3", 18),
            new ConstantsList.NameValue("F4", 19),
            //INCLUSÃO LISTA PARA O CONTROLE DE ANTIBIOTICOS
            new ConstantsList.NameValue("Sem lista (Antibióticos)", 585)  //Só pode ser alterado se alterar também Banco de dados
        });

        /// <summary>
        /// Codes 0–2 match BOOK_NARCOTICS, BOOK_PSYCHOTROPICS and BOOK_X_CONTROL below, which name
        /// each book's code without going through this list.
        /// </summary>
        public static readonly ConstantsList BOOK_LIST_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Entorpecentes (A1 e A2)", 0),
            new ConstantsList.NameValue("Psicotrópicos (A3, B1 e B2)", 1),
            new ConstantsList.NameValue("Sujeitos a Controle Especial (C1, C2, C4 e C5)", 2)
        });

        /// <summary>
        /// These are plain const ints, unlike the static readonly shorts further down, so they can
        /// be used in switch case labels.
        /// </summary>
        public const int BOOK_NARCOTICS = 0;
        public const int BOOK_PSYCHOTROPICS = 1;
        public const int BOOK_X_CONTROL = 2;

        public static readonly ConstantsList BOOK_STATES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Aberto", 0),
            new ConstantsList.NameValue("Encerrado", 1)
        });

        /// <summary>
        /// Codes 0 and 1 carry the same label, so a lookup from label back to code cannot tell them
        /// apart; only 2 has a label of its own.
        /// </summary>
        public static readonly ConstantsList RESPONSIBILITY_STATES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Farmacêutico", 0),
            new ConstantsList.NameValue("Farmacêutico", 1),
            new ConstantsList.NameValue("Operador", 2)
        });

        public static readonly ConstantsList EXTENDED_USE_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Não", 0),
            new ConstantsList.NameValue("Sim", 1)
        });

        /// <summary>
        /// These are static readonly rather than const, so the shorts are read at run time and
        /// cannot appear in switch case labels or attribute arguments.
        /// </summary>
        public class CorrectionOperationTypes
        {
            public static readonly short Reversal = 1;
            public static readonly short Inventory = 2;
        }

        /// <summary>
        /// Takes its codes from CorrectionOperationTypes: 1 shows as Estorno and 2 as Inventário.
        /// </summary>
        public static readonly ConstantsList CORRECTION_OPERATION_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Estorno", Constants.CorrectionOperationTypes.Reversal),
            new ConstantsList.NameValue("Inventário", Constants.CorrectionOperationTypes.Inventory)
        });

        /// <summary>
        /// Adjustment is 0, while the three inventory kinds sit together at 10, 11 and 12, leaving
        /// 1–9 unused.
        /// </summary>
        public class InventoryTypes
        {
            public static readonly short Adjustment = 0;
            public static readonly short InventoryCommon = 10;
            public static readonly short InventoryImported = 11;
            public static readonly short InventoryExported = 12;
        }

        /// <summary>
        /// Reads its codes from InventoryTypes; the Adjustment member, 0, is shown with the label
        /// Correção.
        /// </summary>
        public static readonly ConstantsList INVENTORY_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Correção", Constants.InventoryTypes.Adjustment),
            new ConstantsList.NameValue("Inventário", Constants.InventoryTypes.InventoryCommon),
            new ConstantsList.NameValue("Inventário Importado", Constants.InventoryTypes.InventoryImported),
            new ConstantsList.NameValue("Inventário Enviado", Constants.InventoryTypes.InventoryExported)
        });


        /// <summary>
        /// Numbering starts at 1, matching the ordinals of EnumMovimentation from Purchase through
        /// Lost; unlike that enum, there is no 0 for inventory.
        /// </summary>
        public class CorrectionMovimentationTypes
        {
            public static readonly short Purchase = 1;
            public static readonly short Sell = 2;
            public static readonly short Transfer = 3;
            public static readonly short Lost = 4;
        }

        /// <summary>
        /// Codes come from CorrectionMovimentationTypes in order 1–4, and Purchase is shown with
        /// the label Entrada.
        /// </summary>
        public static readonly ConstantsList CORRECTION_MOVIMENTATION_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Entrada", Constants.CorrectionMovimentationTypes.Purchase),
            new ConstantsList.NameValue("Venda", Constants.CorrectionMovimentationTypes.Sell),
            new ConstantsList.NameValue("Transferência", Constants.CorrectionMovimentationTypes.Transfer),
            new ConstantsList.NameValue("Perda", Constants.CorrectionMovimentationTypes.Lost)
        });

        // Constantes para utilização dos produtos em antibioticos
        public class ProductClassTypes
        {
            /// <summary>
            /// Values 0 and 1 match the ordinals of EnumMovimentationType, so casting Psychotropic
            /// or Antibiotics to short gives the same code.
            /// </summary>
            public static readonly short Psychotropic = 0;
            public static readonly short Antibiotics = 1;
        }

        // Constantes para utilização dos produtos em antibioticos
        public static readonly ConstantsList PRODUCT_CLASS_TYPES_CONST = new ConstantsList(new ConstantsList.NameValue[]{
            new ConstantsList.NameValue("Controlado", Constants.ProductClassTypes.Psychotropic),
            new ConstantsList.NameValue("Antibiótico", Constants.ProductClassTypes.Antibiotics)
        });
    }
}
