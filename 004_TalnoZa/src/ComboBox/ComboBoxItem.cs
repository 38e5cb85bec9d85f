/*
 * Pairs display text with an id for WinForms combo boxes, which show ToString and therefore the
 * text, and adds a helper that selects the entry whose id matches a value.
 */
using System.Windows.Forms;

namespace TalnoZa.ComboBox
{
    public class ComboBoxItem
    {
        public object Id { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
        public ComboBoxItem(string strText, object objId)
        {
            Text = strText;
            Id = objId;
        }

        public ComboBoxItem()
        {

        }

        /// <summary>
        /// A null value falls back to defaultValue. Ids and value are compared by their string
        /// forms, so id 5 matches "5". The first match wins, and with no match the selection is
        /// unchanged. Every item must be a ComboBoxItem, or the cast throws.
        /// </summary>
        public static void SelectItemByValue(System.Windows.Forms.ComboBox combo, object value, object defaultValue)
        {
            if (value == null)
            {
                value = defaultValue;
            }
            for (int intIndex = 0; intIndex < combo.Items.Count; intIndex++)
            {
                if (((ComboBoxItem)combo.Items[intIndex]).Id.ToString() == value.ToString())
                {
                    combo.SelectedIndex = intIndex;
                    return;
                }
            }
        }
    }
}
