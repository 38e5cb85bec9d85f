/*
 * Reads a MeldelixTextBox's selected tag, selected text or raw text converted to TResult, falling
 * back to a given default.
 */
using System;
using static TalnoZa.Utils.String;

namespace TalnoZa.MeldelixText
{
    public static class MeldelixTextBoxSelectedItemExtensions
    {
        public static TResult SelectedTagOrDefault<TResult>(this MeldelixTextBox box, TResult @default = default)
        {
            return box.SelectedItem != null
                ? box.SelectedItem.Tag.To<TResult>()
                : @default;
        }

        public static TResult SelectedTextOrDefault<TResult>(this MeldelixTextBox box, TResult @default = default)
        {
            return box.SelectedItem != null
                ? box.SelectedItem.Text.To<TResult>()
                : @default;
        }

        public static TResult TextOrDefault<TResult>(this MeldelixTextBox box, TResult @default = default)
        {
            // Empty text yields the default without any conversion. The selected-item variants
            // fall back only when nothing is selected, whatever the tag or text holds.
            return !box.Text.IsEmpty()
                ? box.Text.To<TResult>()
                : @default;
        }
    }
}
