/*
 * Event data that gives a handler a list of enterprises and lets it hand back the chosen one
 * through SelectedEnterprise. The list must not be null.
 */
using System;

namespace Caldazo.Sngpc.App.Anvisa
{
  public partial class WebAnvisa
  {
    public class EnterpriseArgs : EventArgs
    {
      private readonly EnterpriseInfo[] mobjEnterprises;

      #region Constructors

      public EnterpriseArgs(EnterpriseInfo[] enterprises)
      {
        if (enterprises == null) throw new ArgumentNullException("enterprises");
        mobjEnterprises = enterprises;
      }

      #endregion

      #region AccesorsAndMutators

      /// <summary>
      /// Null until someone assigns it; the login code sets it before it reads the Id.
      /// </summary>
      public EnterpriseInfo SelectedEnterprise { get; set; }

      public EnterpriseInfo[] Enterprises
      {
        get { return mobjEnterprises; }
      }

      #endregion
    }
  }
}
