/*
 * Plain list of items used as the box's Items, with no added behavior.
 */
using System.Collections.ObjectModel;

namespace TalnoZa.MeldelixText
{
  public class MeldelixTextItemCollection : Collection<MeldelixTextItem>
  {
    
  }
}
