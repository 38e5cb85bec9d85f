/*
 * Maps rows of the rel_company_paymant_type table, each pairing a company id with a payment type
 * id and a position. The columns are read and written through the base DataObject indexer. Id
 * lookups return typed lists through SelectInternal, while searches and the per-company listing
 * return DataSets. The static Insert, Update and Delete wrappers pass an instance to the base
 * class's persistence calls and return nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Util;


namespace SoftwareERP.Lib.DataObjects
{
    [DataObject]
    public class RelCompanyPaymentType : DataObject
    {
        /// <summary>
        /// Incializa a classe
        /// </summary>
        public RelCompanyPaymentType()
            : base("REL_COMPANY_PAYMANT_TYPE", null)
        {
        }


        #region Atributos
        /// <summary>
        /// Coloca / Retorna Valor de  ID
        /// </summary>
        public long ID
        {
            // No DBNull check is made, so Convert.ToInt64 throws InvalidCastException while the
            // column is NULL. The same holds for CompanyID and PaymentTypeID.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        /// <summary>
        /// Coloca / Retorna Valor de  COMPANY_ID
        /// </summary>
        public long CompanyID
        {
            get { return Convert.ToInt64(this["company_id"]); }
            set { this["company_id"] = value; }
        }

        public long PaymentTypeID
        {
            get { return Convert.ToInt64(this["paymant_type_id"]); }
            set { this["paymant_type_id"] = value; }
        }

        public long Position
        {
            // Unlike the other getters, this one goes through DataConvert.ToInt64 with 0 as its
            // second argument instead of Convert.ToInt64.
            get { return DataConvert.ToInt64(this["position"],0) ; }
            set { this["position"] = value; }
        }

        #endregion


        #region Metodos

        /// <summary>
        /// Cria novo objeto
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            // This returns a fresh, unloaded instance of this type.
            return new RelCompanyPaymentType();
        }
        /// <summary>
        /// Retorna campos somente leitura.
        /// </summary>
        protected override string[] ReadOnlyFields
        {

            get
            {

                // ID is both the single read-only field and the single primary key field reported
                // to the base class.
                return new string[] { "ID" };

            }

        }

        /// <summary>
        /// Retorna campos chave
        /// </summary>
        protected override String[] PrimaryKeyFields
        {
            get
            {
                return new String[] { "ID" };
            }
        }

        #region Seleciona Dados
        /// <summary>
        /// Seleciona todos os RelCompanyPaymentType
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectAll()
        {
            return SoftwareErpDataObjectRow.DataSource("select * from rel_company_paymant_type");
        }

        /// <summary>
        /// Seleciona um RelCompanyPaymentType por ID
        /// </summary>
        /// <param name="lngID"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelCompanyPaymentType> SelectByID(long lngID)
        {
            String strSql =
@"select *
  from rel_company_paymant_type
 where id=?";

            // The `as` cast gives null instead of throwing if SelectInternal returns another type.
            // The ? placeholder is bound to lngID.
            return new RelCompanyPaymentType().SelectInternal(new List<RelCompanyPaymentType>(), strSql, lngID) as List<RelCompanyPaymentType>;

        }

        /// <summary>
        /// Seleciona um RelCompanyPaymentType por objeto
        /// </summary>
        /// <param name="objRelCompanyPaymentType"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelCompanyPaymentType> SelectByObject(object objRelCompanyPaymentType)
        {
            String strSql =
@"select *
  from rel_company_paymant_type
 where id=?";


            // The argument goes through Convert.ToInt64, so a null object is looked up as id 0.
            return new RelCompanyPaymentType().SelectInternal(new List<RelCompanyPaymentType>(), strSql, Convert.ToInt64(objRelCompanyPaymentType)) as List<RelCompanyPaymentType>;
        }

        /// <summary>
        /// Seleciona RelCompanyPaymentType por expressão
        /// </summary>
        /// <param name="strFindExpression"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByFind(String strFindExpression)
        {
            string[] FIELD_LIST = { "prod.name" };
            // Both joins are inner joins, so rows appear only when they match a product and a
            // purchase through rpp.product_id and rpp.purchase_id. The search condition is matched
            // against the product name alone, and results are sorted by that name.
            String strSql =
@"select prod.name as product_name, rpp.* from rel_company_paymant_type rpp
inner join product prod on(prod.id = rpp.product_id)
inner join purchase purc on(purc.id = rpp.purchase_id)
where " + SQLFormat.SuperLike(FIELD_LIST, strFindExpression, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND);

            strSql += " order by prod.name ";

            return SoftwareErpDataObjectRow.DataSource(strSql);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByCompanyID(long lngCompanyID)
        {
            // The aliases CompanyID and PaymentTypeID match this class's property names. The inner
            // join drops links whose payment type row is missing. Sorting by position and then
            // p.id gives links with equal positions a fixed order.
            return SoftwareErpDataObjectRow.DataSource(
                @"select r.id,p.description as paymant_type_description,r.position,
                              p.url_logo , p.string_config,
                              r.company_id as CompanyID,r.paymant_type_id as PaymentTypeID
                              from rel_company_paymant_type r inner join paymant_type p on ( p.id=r.paymant_type_id )
                              where company_id=?  
                              order by r.position,p.id ",lngCompanyID);
        }

        #endregion

        #region Insert / Update / Delete

        /// <summary>
        /// Executa Update do RelCompanyPaymentType
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static void Update(RelCompanyPaymentType objRelCompanyPaymentType)
        {
            // Unlike the Receivable wrappers, these return void, so the caller keeps its own
            // reference to the instance.
            objRelCompanyPaymentType.Update();
        }

        /// <summary>
        /// Executa Insert do RelCompanyPaymentType
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static void Insert(RelCompanyPaymentType objRelCompanyPaymentType)
        {
            objRelCompanyPaymentType.Insert();
        }

        /// <summary>
        /// Executa Delete do RelCompanyPaymentType
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelCompanyPaymentType objRelCompanyPaymentType)
        {
            objRelCompanyPaymentType.Delete();
        }
        #endregion

        #endregion


    }
}
