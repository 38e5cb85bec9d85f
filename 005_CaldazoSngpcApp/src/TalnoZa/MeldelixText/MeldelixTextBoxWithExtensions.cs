/*
 * Provides fluent setters for MeldelixTextBox. Each one changes a single display or input setting
 * and returns the same box, so calls can be chained while a form is being built. They cover the
 * background color for required fields, digits-only input, date masks with empty or current-date
 * text, uppercase conversion, drop-down and pop-down switches, fixed masks, and the query behind a
 * QueryMeldelixTextBox.
 */
using System;
using System.Drawing;
using TalnoZa.MeldelixText.Data.TextBox;

namespace TalnoZa.MeldelixText
{
    public static class MeldelixTextBoxWithExtensions
    {
        /// <summary>
        /// Fixed highlight color for required fields; WithNoRequiredColor restores the system
        /// Window color.
        /// </summary>
        private static readonly Color REQUIRED_COLOR = Color.FromArgb(255, 204, 102);
        private static readonly Color NOT_REQUIRED_COLOR = Color.FromKnownColor(KnownColor.Window);

        public static MeldelixTextBox WithRequiredColor(this MeldelixTextBox box)
        {
            box.BackColor = REQUIRED_COLOR;
            return box;
        }

        public static MeldelixTextBox WithNoRequiredColor(this MeldelixTextBox box)
        {
            box.BackColor = NOT_REQUIRED_COLOR;
            return box;
        }

        public static MeldelixTextBox WithJustNumbers(this MeldelixTextBox box)
        {
            box.IsDigits = true;
            return box;
        }

        public static MeldelixTextBox WithEmptyDate(this MeldelixTextBox box)
        {
            // Uses the same date mask as WithTodayDate but leaves the text empty and also turns
            // off the drop-down.
            box.Mask = "00/00/0000";
            box.ShowPopDown = false;
            box.IsDropDown = false;
            box.Text = string.Empty;
            return box;
        }

        public static MeldelixTextBox WithUppercase(this MeldelixTextBox box)
        {
            // Adds a new handler on every call. The text is uppercased whenever the box validates,
            // usually when focus leaves it, and calling this twice only repeats the same
            // conversion.
            box.Validating += delegate { box.Text = box.Text.ToUpperInvariant(); };
            return box;
        }

        public static MeldelixTextBox WithTodayDate(this MeldelixTextBox box)
        {
            box.Mask = "00/00/0000";
            box.Text = DateTime.Now.ToString("dd/MM/yyy");
            box.ShowPopDown = false;
            return box;
        }

        public static MeldelixTextBox WithDropDown(this MeldelixTextBox box)
        {
            box.IsDropDown = true;
            return box;
        }

        public static MeldelixTextBox WithNoDropDown(this MeldelixTextBox box)
        {
            box.IsDropDown = false;
            return box;
        }

        public static MeldelixTextBox WithCNPJAsMask(this MeldelixTextBox box)
        {
            box.Mask = "99,999,999/9999-99";
            return box;
        }

        public static MeldelixTextBox WithRegMsAsMask(this MeldelixTextBox box)
        {
            box.Mask = "9,9999,9999,999-9";
            return box;
        }

        public static MeldelixTextBox WithNoPopDown(this MeldelixTextBox box)
        {
            box.ShowPopDown = false;
            return box;
        }

        public static QueryMeldelixTextBox WithQuery(this QueryMeldelixTextBox box, string sql, string fieldText,
            string fieldValue)
        {
            // Sets the query and the result columns used for the displayed text and for the value.
            box.QuerySQL = sql;
            box.DataFieldText = fieldText;
            box.DataFieldValue = fieldValue;
            return box;
        }

        public static MeldelixTextBox WithPopDown(this MeldelixTextBox box)
        {
            box.ShowPopDown = true;
            return box;
        }

        public static MeldelixTextBox Empty(this MeldelixTextBox box)
        {
            box.ClearSelection();
            // The selection is cleared first. Digit-only boxes are then reset to "0" instead of an
            // empty string.
            box.Text = box.IsDigits ? "0" : "";
            return box;
        }
    }
}
