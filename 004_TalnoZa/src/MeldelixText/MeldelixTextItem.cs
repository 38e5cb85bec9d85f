namespace TalnoZa.MeldelixText
{
  public class MeldelixTextItem : System.ComponentModel.Component
  {
    public MeldelixTextItem(string text, object tag)
    {
      Text = text;
      Tag = tag;
    }

    public MeldelixTextItem(string text)
    {
      Text = text;
    }

    public MeldelixTextItem()
    {
      
    }

    public string Text { get; set; }

    public object Tag { get; set; }

    public override string ToString()
    {
      return Text;
    }

    /// <summary>
    /// Items are equal when both Text and Tag match, otherwise reference equality from the base
    /// applies. GetHashCode follows Text, so equal items hash alike.
    /// </summary>
    public override bool Equals(object obj)
    {
      var item = obj as MeldelixTextItem;
      if (item != null && string.Equals(item.Text, Text) && object.Equals(item.Tag, Tag))
      {
        return true;
      }

      return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      return Text == null ? 0 : Text.GetHashCode();
    }
  }
}
