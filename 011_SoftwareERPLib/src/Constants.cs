/*
 * Holds the program's fixed codes: integer enums and nested classes of int constants for customer,
 * purchase, receivable, product, license and call-service states, plus ConstantsList tables that
 * pair a Portuguese display label with each stored code. The ConstantsList fields are built once,
 * when the class's static fields are first initialised. Each Select method returns one table's
 * NameValue rows for binding to lists and grids. GetCallServiceStatusNameByInt works the other
 * way, turning a stored code back into its label. Several code sets exist twice, as an enum and as
 * int constants, and the two copies must be kept equal by hand.
 */
using System.Collections.Generic;
using System.Web;
using TalnoZa;
using System.ComponentModel;

namespace SoftwareERP.Lib
{
    /// <summary>
    /// [DataObject] exposes the class to data-source designers. The Select methods are instance
    /// members that only read static fields, so every instance returns the same lists.
    /// </summary>
    [DataObject]
    public class Constants
    {
        #region Constants
        /// <summary>
        /// Shared marker for no value. No code below uses -1: every member is zero or positive
        /// except EnumPurchaseStatus.Late, which is -2.
        /// </summary>
        public const int NONE = -1;
        #endregion

        #region Enumerations
        /// <summary>
        /// The values 0, 1 and 10 are repeated as literals in CUSTOMER_STATUS_CONST, so changing a
        /// member here does not change that list.
        /// </summary>
        public enum EnumCustomerStatus
        {
            NORMAL = 0,
            PROSPECT = 1,
            EMPLOYEE = 10
        }
        
        public enum EnumDocumentType
        {
            CPF = 1,
            CNPJ = 2
        }

        /// <summary>
        /// Stored codes skip 1. PURCHASE_STATUS_CONST leaves out NAO_IDENTIFICADO (6),
        /// AGUARDANDO_VERIFICACAO (7), NENHUM (99) and Late, so a bound list offers only the codes
        /// 0, 2, 3, 4 and 5.
        /// </summary>
        public enum EnumPurchaseStatus
        {
            AGUARDANDO_PAGAMENTO = 0,
            PAGO = 2,
            CANCELADO = 3,
            DESISTENCIA = 4,
            EM_NEGOCIACAO = 5,
            NAO_IDENTIFICADO = 6,
            AGUARDANDO_VERIFICACAO = 7,
            NENHUM = 99,
            // Só para busca: aguardando pagamento com o prazo vencido (negativo, fora dos estados gravados).
            Late = -2
        }

        /// <summary>
        /// Uses the same numbers as EnumPurchaseStatus for 0, 2, 3, 4, 5 and 99, so a number means
        /// the same status in both enums. It has no counterpart for 6, 7 or Late.
        /// </summary>
        public enum EnumReceivableStatus
        {
            AGUARDANDO_PAGAMENTO = 0,
            PAGO = 2,
            CANCELADO = 3,
            DESISTENCIA = 4,
            EM_NEGOCIACAO = 5,
            NENHUM = 99
        }

        /// <summary>
        /// Working states run from 0 to 3 and finishing states from 11 to 13. CallServiceStatus
        /// repeats these numbers as int constants, and CALLSERVICE_STATUS.CLOSED depends on every
        /// finishing state being 11 or higher.
        /// </summary>
        public enum EnumCallServiceStatus
        {
            WAITING = 0,
            ANALYZE = 1,
            WAITING_CUSTOMER = 2,
            WAITING_OPERATOR = 3,
            FINISH_BY_SYSTEM = 11,
            FINISH_BY_CUSTOMER = 12,
            FINISH_BY_OPERATOR = 13
            
        }

        /// <summary>
        /// Numbered from 1, so 0 matches no direction. CallServiceDirection and
        /// CALL_SERVICE_DIRECTION_CONST repeat 1 and 2 by hand.
        /// </summary>
        public enum EnumCallServiceDirection
        { 
            CUSTOMER_EMPLOYEE = 1,
            EMPLOYEE_CUSTOMER = 2
        }
        /// <summary>
        /// EXPIRATION_STATUS_CONST pairs its labels with the literals 0 to 3 rather than with these
        /// members, so the two must be kept in step.
        /// </summary>
        public enum EnumExpirationStatus
        {
            EXPIRADO=0,
	        ULTIMOS_DIAS=1,
	        ULTIMO_MES=2,
	        RENOVADO=3
        }              

        /// <summary>
        /// SERVICE jumps to 100, leaving 4 to 99 unused. PRODUCT_TYPE_CONST lists all five members.
        /// </summary>
        public enum EnumProductType 
        {
            LICENSE=0,
            ACCESSION=1,
            PHYSICAL_PRODUCT = 2,
            OTHER_PRODUCTS = 3,
            SERVICE = 100
        }

        public enum EnumPurchaseType 
        {
            PRODUTO=0,
            SERVICO=1
        }

        /// <summary>
        /// Each of these two enums has a single member with value 0, so a default-initialised
        /// variable of either type already holds that member.
        /// </summary>
        public enum EnumPurchaseTypes
        {
            Normal = 0
        }

        public enum EnumPurchaseSituation
        {
            INDIFERENTE = 0
        }
        #endregion

        #region Fields

        //ORE
        public static string PUBLIC_KEY = "YOUR_PUBLIC_KEY_";
        public static string CSTR_CRYPTO_KEY = "YOUR_16_CHAR_KEY";
        public static string CSTR_ORE_DOMAIN = "www.erp-vendor.example/ore";

        
        /** ITEMS TO CONSTANTS **/
        public static readonly ConstantsList DOCUMENT_TYPE_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("CPF", (int)EnumDocumentType.CPF),
                new ConstantsList.NameValue("CNPJ", (int)EnumDocumentType.CNPJ)
            }
        );
        
        /// <summary>
        /// Each table pairs a Portuguese label with the int code that is stored. Codes missing from
        /// a table, such as 6, 7 and 99 for purchases, have no label there.
        /// </summary>
        public static readonly ConstantsList PURCHASE_STATUS_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Aguardando pagamento", (int)EnumPurchaseStatus.AGUARDANDO_PAGAMENTO),
                new ConstantsList.NameValue("Pago", (int)EnumPurchaseStatus.PAGO),
                new ConstantsList.NameValue("Cancelado", (int)EnumPurchaseStatus.CANCELADO),
                new ConstantsList.NameValue("Desistência", (int)EnumPurchaseStatus.DESISTENCIA),
                new ConstantsList.NameValue("Em negociação", (int)EnumPurchaseStatus.EM_NEGOCIACAO)

            }
        );

        public static readonly ConstantsList RECEIVABLE_STATUS_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Aguardando pagamento", (int)EnumReceivableStatus.AGUARDANDO_PAGAMENTO),
                new ConstantsList.NameValue("Pago", (int)EnumReceivableStatus.PAGO),
                new ConstantsList.NameValue("Cancelado", (int)EnumReceivableStatus.CANCELADO),
                new ConstantsList.NameValue("Desistência", (int)EnumReceivableStatus.DESISTENCIA),
                new ConstantsList.NameValue("Em negociação", (int)EnumReceivableStatus.EM_NEGOCIACAO)

            }
        );

        public static readonly ConstantsList CALL_SERVICE_STATUS_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Aguardando", (int)EnumCallServiceStatus.WAITING),
                new ConstantsList.NameValue("Analise", (int)EnumCallServiceStatus.ANALYZE),
                new ConstantsList.NameValue("Aguardando cliente", (int)EnumCallServiceStatus.WAITING_CUSTOMER),
                new ConstantsList.NameValue("Aguardando atendente", (int)EnumCallServiceStatus.WAITING_OPERATOR),
                new ConstantsList.NameValue("Finalizado pelo sistema", (int)EnumCallServiceStatus.FINISH_BY_SYSTEM),
                new ConstantsList.NameValue("Finalizado pelo cliente", (int)EnumCallServiceStatus.FINISH_BY_CUSTOMER),
                new ConstantsList.NameValue("Finalizado pelo operador", (int)EnumCallServiceStatus.FINISH_BY_OPERATOR)
                
                
            }
        );

        /// <summary>
        /// Built from CallServiceInputType's int constants, so no cast is needed. PAGE (5) is not
        /// listed, although CALLSERVICE_ORIGIN.FROM_CUSTOMER uses it.
        /// </summary>
        public static readonly ConstantsList CALL_SERVICE_TYPE_CONST = new ConstantsList(
           new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Chat", CallServiceInputType.CHAT),
                new ConstantsList.NameValue("Email", CallServiceInputType.EMAIL),
                new ConstantsList.NameValue("Telefone", CallServiceInputType.TELEPHONE),
                new ConstantsList.NameValue("Problema de Uso", CallServiceInputType.USE_PROBLEM),                
                new ConstantsList.NameValue("Nenhum", CallServiceInputType.NONE)
           }
       );

        public static readonly ConstantsList CALL_SERVICE_NATURE_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Suporte", CallServiceNature.SUPPORT),
                new ConstantsList.NameValue("Comercial", CallServiceNature.COMMERCIAL)
            }
        );

        /// <summary>
        /// The literal codes mirror EnumCustomerStatus: 0 is Normal, 1 is Prospecto and 10 is
        /// Funcionário.
        /// </summary>
        public static readonly ConstantsList CUSTOMER_STATUS_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Normal", 0),
                new ConstantsList.NameValue("Prospecto", 1),
                new ConstantsList.NameValue("Funcionário", 10)
            }
        );

        public static readonly ConstantsList EXPIRATION_STATUS_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Expirado", 0),
                new ConstantsList.NameValue("Ultimos dias", 1),
                new ConstantsList.NameValue("Ultimo mês", 2),
                new ConstantsList.NameValue("Renovado", 3)
            }
        );

        /// <summary>
        /// LicenseStatus members are static fields, not constants, so this table takes whatever
        /// values they hold when it is built, which are 0 and 1.
        /// </summary>
        public static readonly ConstantsList LICENSE_STATUS_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Normal", LicenseStatus.NORMAL),
                new ConstantsList.NameValue("Fora de uso", LicenseStatus.DISABLE)
            }
        );

        /// <summary>
        /// Uses the literals 1 and 2, the same codes as EnumCallServiceDirection and
        /// CallServiceDirection.
        /// </summary>
        public static readonly ConstantsList CALL_SERVICE_DIRECTION_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Cliente/Empresa", 1),
                new ConstantsList.NameValue("Empresa/Cliente", 2)
            }
        );

        public static readonly ConstantsList PRODUCT_TYPE_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Licença", (int)EnumProductType.LICENSE),
                new ConstantsList.NameValue("Adesão", (int)EnumProductType.ACCESSION),
                new ConstantsList.NameValue("Produto Físico", (int)EnumProductType.PHYSICAL_PRODUCT),
                new ConstantsList.NameValue("Outros Produtos", (int)EnumProductType.OTHER_PRODUCTS),
                new ConstantsList.NameValue("Serviço", (int)EnumProductType.SERVICE)
            }
        );

        public static readonly ConstantsList PURCHASE_TYPE_CONST = new ConstantsList(
            new ConstantsList.NameValue[] { 
                new ConstantsList.NameValue("Produto", (int)EnumPurchaseType.PRODUTO),
                new ConstantsList.NameValue("Serviço", (int)EnumPurchaseType.SERVICO)
            }
        );

        /** END ITEMS TO CONSTANTS **/


        public class CallServiceStatus
        {
            /// <summary>
            /// Same numbers as EnumCallServiceStatus, declared as int constants so they compare
            /// with stored integers without a cast.
            /// </summary>
            public const int WAITING = 0;
            public const int ANALYZE = 1;
            public const int WAITING_CUSTOMER = 2;
            public const int WAITING_OPERATOR = 3;
            public const int FINISH_BY_SYSTEM = 11;
            public const int FINISH_BY_CUSTOMER = 12;
            public const int FINISH_BY_OPERATOR = 13;
        }

        /// <summary>
        /// Input channel codes. NONE is 0 here, unlike the class-level NONE of -1.
        /// </summary>
        public class CallServiceInputType
        {
            public const int NONE = 0;
            public const int USE_PROBLEM = 1;
            public const int EMAIL = 2;
            public const int TELEPHONE = 3;
            public const int CHAT = 4;
            public const int PAGE = 5;
        }

        public class CallServiceNature
        {
            public const int SUPPORT = 0;
            public const int COMMERCIAL = 1;
        }

        public class LicenseStatus
        {
            public static int NORMAL = 0;
            public static int DISABLE = 1;
        }

        public class CallServiceDirection
        {
            public const int CUSTOMER_EMPLOYEE = 1;
            public const int EMPLOYEE_CUSTOMER = 2;
        }

        /// <summary>
        /// Aliases that take their values from CallServiceStatus: QUEUED is 0, READED 1,
        /// WAITING_CUSTOMER 2, WAITING_TECH 3, CANCELED and CLOSED both 11, FINISHED 12 and WAITING
        /// 13. A test status &gt;= CLOSED is therefore true for 11, 12 and 13 and false for 0 to 3.
        /// </summary>
        public class CALLSERVICE_STATUS
        {
            public const int QUEUED = CallServiceStatus.WAITING;
            public const int READED = CallServiceStatus.ANALYZE;
            public const int WAITING_CUSTOMER = CallServiceStatus.WAITING_CUSTOMER;
            public const int WAITING_TECH = CallServiceStatus.WAITING_OPERATOR;
            public const int CANCELED = CallServiceStatus.FINISH_BY_SYSTEM;
            public const int FINISHED = CallServiceStatus.FINISH_BY_CUSTOMER;
            public const int WAITING = CallServiceStatus.FINISH_BY_OPERATOR;
            // A partir deste valor o chamado está finalizado.
            public const int CLOSED = CallServiceStatus.FINISH_BY_SYSTEM;
        }

        public class CALLSERVICE_TYPE
        {
            public const int INSERV = CallServiceNature.SUPPORT;
        }

        public class CALLSERVICE_ORIGIN
        {
            public const int FROM_CUSTOMER = CallServiceInputType.PAGE;
        }

        public class CALLSERVICE_DIRECTION
        {
            public const int INCOMING = CallServiceDirection.CUSTOMER_EMPLOYEE;
            public const int OUTGOING = CallServiceDirection.EMPLOYEE_CUSTOMER;
        }

        public class CallServiceUrl
        {
            /// <summary>
            /// Both addresses end in a slash, so a page name can be appended directly.
            /// </summary>
            public const string CustomerURL = "http://www.erp-vendor.example/Ore/Customer/";
            public const string ControlURL = "http://www.erp-vendor.example/Ore/Control/";
        }
        #endregion

        #region DataView Methods
        /// <summary>
        /// Passing false marks this as not the default Select method. Like the methods below, it
        /// returns the rows that GetNameValues gives for one table.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetDocumentType()
        {
            return Constants.DOCUMENT_TYPE_CONST.GetNameValues();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetPurchaseStatus()
        {
            return PURCHASE_STATUS_CONST.GetNameValues();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetReceivableStatus()
        {
            return RECEIVABLE_STATUS_CONST.GetNameValues();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetCallServiceStatus()
        {
            return CALL_SERVICE_STATUS_CONST.GetNameValues();
        }

        /// <summary>
        /// Static, unlike the Select methods, so it can be called without an instance. It walks the
        /// status table's Values and, on the first value equal to the input, returns GetNameByValue
        /// for that value; for example, 12 matches the FINISH_BY_CUSTOMER entry. Any code not in
        /// the table, such as 4 or -1, falls through to the literal "Erro".
        /// </summary>
        public static string GetCallServiceStatusNameByInt(int intEnumCallService)        
        {
            ConstantsList clReturn = CALL_SERVICE_STATUS_CONST;                       

            foreach (int intCallServiceStatus in clReturn.Values)
            {
                if (intEnumCallService == intCallServiceStatus)
                {
                    return clReturn.GetNameByValue(intCallServiceStatus);
                }
            }

            return "Erro";
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetCallServiceTypes()
        {
            return Constants.CALL_SERVICE_TYPE_CONST.GetNameValues();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetCallServiceNatures()
        {
            return Constants.CALL_SERVICE_NATURE_CONST.GetNameValues();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetCustomerStatus()
        {
            return Constants.CUSTOMER_STATUS_CONST.GetNameValues();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetExpirationStatus()
        {
            return Constants.EXPIRATION_STATUS_CONST.GetNameValues();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetLicenseStatus()
        {
            return Constants.LICENSE_STATUS_CONST.GetNameValues();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetCallServiceDirection()
        {
            return Constants.CALL_SERVICE_DIRECTION_CONST.GetNameValues();
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetProductType()
        {
            return Constants.PRODUCT_TYPE_CONST.GetNameValues();
        }
        

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<ConstantsList.NameValue> GetPurchaseType()
        {
            return Constants.PURCHASE_TYPE_CONST.GetNameValues();
        }
        #endregion
    }
}
