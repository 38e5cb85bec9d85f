/*
 * Event data through which a handler sends a yes-or-no answer back.
 */
using System;

namespace Caldazo.Sngpc.App.Anvisa
{
  public partial class WebAnvisa
  {
    public class ChoiceArgs : EventArgs
    {
      public Boolean Yes { get; set; }
    }
  }
}
