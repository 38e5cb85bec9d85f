/*
 * Fills MeldelixTextBox item lists. SelectEnum selects the entry whose text matches an enum
 * value's abbreviation or description. FillWithItems replaces all items with a projection of a
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoZa.MeldelixText
{
    public static class MeldelixTextBoxFillExtensions
    {
        public static MeldelixTextBox SelectEnum<TEnum>(this MeldelixTextBox box, TEnum value, bool withAbbrev = false)
        {
            var enumValue = value as System.Enum;
            var text = withAbbrev ? enumValue.GetAbbrev() : enumValue.GetDescription();
            box.SelectItemByText(text);
            return box;
        }

        public static MeldelixTextBox FillWithItems<TType>(this MeldelixTextBox box,
            IEnumerable<TType> enumerable,
            Func<TType, MeldelixTextItem> func)
        {
            // Clearing first makes repeated calls replace the items rather than append to them.
            // func runs once per element as the loop enumerates.
            box.Items.Clear();
            foreach (var item in enumerable.Select(func))
                box.Items.Add(item);
            return box;
        }
    }
}
