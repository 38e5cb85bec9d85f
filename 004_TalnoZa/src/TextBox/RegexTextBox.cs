/*
 * Restricts typed input to a regular expression: the text is saved before each key press and
 * restored on key-up if the new text no longer matches. A null RegexPattern disables the check.
 * IsMatch accepts a match anywhere in the text unless the pattern is anchored with ^ and $.
 */
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace TalnoZa.TextBox
{
    public class RegexTextBox : System.Windows.Forms.TextBox
    {
        public string _previousText;

        [Category("Behavior")]
        public string RegexPattern { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            _previousText = Text;
            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (RegexPattern != null && !Regex.IsMatch(Text, RegexPattern))
            {
                Text = _previousText;
            }
            base.OnKeyUp(e);
        }
    }
}
