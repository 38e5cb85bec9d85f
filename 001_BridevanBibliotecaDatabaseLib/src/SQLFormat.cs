/*
 * Static helpers that build SQL text fragments, such as like clauses, paging and date parts, by
 * handing off to the default factory held by FactoryManager. Each of these helpers first calls
 * InstallFactory, which installs a factory from the AppStrConnection setting only inside a web
 * request and only while none exists; outside a web request one must already be installed.
 * ToAccentInsensitive works on its own, turning each vowel or C into a bracket class of its
 * accented and lower-case forms. SuperLike splits a search expression on white space and joins one
 * like clause per word and per field with AND or OR.
 */
using System;
using System.Configuration;
using System.Web;
using System.Security.Permissions;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.Factories;

public class SQLFormat
{
    /// <summary>
    /// Upper-cases first, so the cases list only capitals; each matched letter becomes a class
    /// holding its upper and lower forms, and every other character, % and [ included, passes
    /// through unchanged. E.g. "Ação" becomes "[AÀÁÃÄÂaàáãäâ][CÇcç][AÀÁÃÄÂaàáãäâ][OÓÔÖÕoóôöõ]". A
    /// null value throws.
    /// </summary>
    public static string ToAccentInsensitive(string strValue)
    {
        string strFind = "";
        strValue = strValue.ToUpper();
        string strC;

        for (int intCount = 0; intCount < strValue.Length; intCount++)
        {
            strC = strValue.Substring(intCount, 1);
            switch (strC)
            {
                case "A":
                case "À":
                case "Á":
                case "Ã":
                case "Ä":
                case "Â":
                    strFind += "[AÀÁÃÄÂaàáãäâ]";
                    break;
                case "E":
                case "É":
                case "Ê":
                case "Ë":
                    strFind += "[EÉÊËeéêë]";
                    break;
                case "I":
                case "Í":
                case "Î":
                case "Ï":
                    strFind += "[IÍÎÏiíîï]";
                    break;
                case "O":
                case "Ó":
                case "Ô":
                case "Ö":
                case "Õ":
                    strFind += "[OÓÔÖÕoóôöõ]";
                    break;
                case "U":
                case "Ú":
                case "Û":
                case "Ü":
                    strFind += "[UÚÛÜuúûü]";
                    break;
                case "C":
                case "Ç":
                    strFind += "[CÇcç]";
                    break;
                default:
                    strFind += strC;
                    break;
            }
        }
        return strFind;
    }

    /// <summary>
    /// The member names are written into the SQL through ToString, so they must stay spelled AND
    /// and OR.
    /// </summary>
    public enum EnumSQLLogic
    {
        AND,
        OR
    }

    /// <summary>
    /// Each field's clause is wrapped as " (...) " and joined by the field logic's name. E.g.
    /// fields A and B with OR give "( (clauseA) OR (clauseB) )". An empty field list returns an
    /// empty string.
    /// </summary>
    public static string SuperLike(string[] strFieldsList, string strFindExpression, EnumSQLLogic udtLogicBetweenFields, EnumSQLLogic udtLogicBetweenExpressionParts)
    {

        if (strFindExpression == null)
        {
            strFindExpression = "";
        }

        StringBuilder result = new StringBuilder();
        foreach (string strField in strFieldsList)
        {
            if (result.Length != 0)
            {
                result.Append(udtLogicBetweenFields.ToString());
            }
            result.Append(" (").Append(SuperLike(strField, strFindExpression, udtLogicBetweenExpressionParts)).Append(") ");
        }

        if (result.Length > 0)
        {
            return "(" + result.ToString() + ")";
        }
        else
        {
            return result.ToString();
        }
    }

    /// <summary>
    /// Fields joined by OR, words of the expression by AND: a row matches when one field holds
    /// every word, in any order.
    /// </summary>
    public static string SuperLike(string[] strFieldsList, string strFindExpression)
    {
        return SuperLike(strFieldsList, strFindExpression, EnumSQLLogic.OR, EnumSQLLogic.AND);
    }

    /// <summary>
    /// Words of the expression joined by AND, fields by the given logic.
    /// </summary>
    public static string SuperLike(string[] strFieldsList, string strFindExpression, EnumSQLLogic udtLogicBetweenFields)
    {
        return SuperLike(strFieldsList, strFindExpression, udtLogicBetweenFields, EnumSQLLogic.AND);
    }

    /// <summary>
    /// The field must hold every word of the expression, in any order.
    /// </summary>
    public static string SuperLike(string strField, string strFindExpression)
    {
        return SuperLike(strField, strFindExpression, EnumSQLLogic.AND);
    }

    /// <summary>
    /// Each word becomes its own like clause, open at both ends, built by the default factory's
    /// Like.
    /// </summary>
    public static string SuperLike(string strField, string strFindExpression, EnumSQLLogic udtLogicBetweenExpressionParts)
    {
        InstallFactory();
        Factory objFactory = FactoryManager.Instance.DefaultFactory;

        // Split with no arguments breaks on any white space and keeps empty entries: an empty
        // expression gives one empty word, so one clause with an empty pattern, and two spaces in
        // a row add another such clause.
        string[] parts = strFindExpression.Split();
        StringBuilder clausule = new StringBuilder();

        clausule.Append("(");
        for (int i = 0; i < parts.Length; i++)
        {
            clausule.Append("(");
            clausule.Append(objFactory.Like(strField, parts[i], true, true));
            clausule.Append(")");
            if (i != parts.Length - 1)
            {
                clausule.Append(" ").Append(udtLogicBetweenExpressionParts.ToString()).Append(" ");
            }
        }
        clausule.Append(")");

        return clausule.ToString();
    }

    /// <summary>
    /// Quoting and accent handling depend entirely on the default factory's Like.
    /// </summary>
    public static string Like(string strField, string strFindExpression, bool blnStartFree, bool blnEndFree)
    {
        InstallFactory();
        Factory objFactory = FactoryManager.Instance.DefaultFactory;
        return objFactory.Like(strField, strFindExpression, blnStartFree, blnEndFree);
    }

    /// <summary>
    /// blnFree opens both ends of the pattern; false asks for the whole value (case and accents
    /// still ignored where the engine allows).
    /// </summary>
    public static string Like(string strField, string strFindExpression, bool blnFree)
    {
        return Like(strField, strFindExpression, blnFree, blnFree);
    }

    protected static void InstallFactory()
    {

        // The setting is passed to FactoryManager.InstallFactory as it is; if the key is missing,
        // AppSettings yields null.
        if (HttpContext.Current != null && FactoryManager.Instance.DefaultFactory == null)
        {
            string objAppStrConnection = (string)ConfigurationManager.AppSettings["AppStrConnection"];
            FactoryManager.Instance.InstallFactory(objAppStrConnection);
        }

    }

    /// <summary>
    /// The factory's fragment is padded with a space on each side so it can be concatenated
    /// straight into a query.
    /// </summary>
    public static string OffSet(long lngFirstRegister)
    {
        InstallFactory();
        Factory objFactory = FactoryManager.Instance.DefaultFactory;
        return " " + objFactory.OffSet(lngFirstRegister) + " ";
    }

    /// <summary>
    /// Same padding as OffSet.
    /// </summary>
    public static string Limit(long lngLimit)
    {
        InstallFactory();
        Factory objFactory = FactoryManager.Instance.DefaultFactory;
        return " " + objFactory.Limit(lngLimit) + " ";
    }

    public enum EnumDatePartType
    {
        Year,
        Month,
        Day,
        Hour,
        Minute,
        Second
    }

    /// <summary>
    /// Same padding as OffSet; the enum value picks which part the factory extracts.
    /// </summary>
    public static string DatePart(EnumDatePartType enumDatePartType, string strValue)
    {
        InstallFactory();
        Factory objFactory = FactoryManager.Instance.DefaultFactory;
        return " " + objFactory.DatePart(enumDatePartType, strValue) + " ";
    }

}
