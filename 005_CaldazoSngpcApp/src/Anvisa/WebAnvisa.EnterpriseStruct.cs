/*
 * Holds one enterprise's name, CNPJ, technical responsible and CRF with its state, as read from
 * the company page. Its text form is the name followed by the punctuated CNPJ.
 */
using System;
using System.Text;

namespace Caldazo.Sngpc.App.Anvisa
{
  public partial class WebAnvisa
  {
    public class EnterpriseStruct
    {
      public String TechResponseName { get; set; }

      public String Crf { get; set; }
      public String CrfUf { get; set; }
      
      #region AccesorsAndMutators

      public string Name { get; set; }

      public string CNPJ { get; set; }

      /// <summary>
      /// Uses ToCnpj, which pads a short CNPJ with spaces. A null CNPJ makes ToCnpj throw, so
      /// ToString throws too.
      /// </summary>
      public override string ToString()
      {
        var sb = new StringBuilder();
        sb.Append(Name)
          .Append(" (")
          .Append(ToCnpj(CNPJ))
          .Append(")");
        return sb.ToString();
      }

      #endregion
    }
  }
}
