/*
 * Fills a MeldelixTextBox with one item per enum value, using either its description or its
 * abbreviation as the text and the value as the Tag. An optional predicate skips values.
 * Afterwards the first added item is selected, and the box is returned for chaining. TEnum is
 * checked at run time because the generic parameter has no enum constraint.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoZa.MeldelixText
{
  public static class MeldelixTextBoxExtensions
  {
    public static MeldelixTextBox FillWithEnum<TEnum>(this MeldelixTextBox box, Func<TEnum, bool> conditionFunc = null)
    {
      Type type = typeof (TEnum);

      if (!type.IsEnum)
      {
        throw new InvalidOperationException("TEnum deve, obrigatóriamente. ser um Enum");
      }

      // Existing items are replaced, not added to.
      box.Items.Clear();
      foreach (Enum item in Enum.GetValues(type))
      {
        if (conditionFunc != null)
        {
          // Turns the boxed Enum into TEnum for the predicate.
          var enumValue = (TEnum) Convert.ChangeType(item, typeof (TEnum));
          if (!conditionFunc(enumValue))
          {
            continue;
          }
        }

        string description = item.GetDescription();
        box.Items.Add(new MeldelixTextItem(description, item));
      }

      IEnumerable<MeldelixTextItem> items = box.Items.Cast<MeldelixTextItem>();
      if (items.Any())
      {
        // Selection goes through SelectItemByText, so the controller and drop-down rules apply as
        // for typed text.
        box.SelectItemByText(items.First().Text);
      }
      return box;
    }

    public static MeldelixTextBox FillWithEnumAbbreviation<TEnum>(this MeldelixTextBox box, Func<TEnum, bool> conditionFunc = null)
    {
      Type type = typeof (TEnum);

      if (!type.IsEnum)
      {
        throw new InvalidOperationException("TEnum deve, obrigatóriamente. ser um Enum");
      }

      box.Items.Clear();
      foreach (Enum item in Enum.GetValues(type))
      {
        if (conditionFunc != null)
        {
          var enumValue = (TEnum) Convert.ChangeType(item, typeof (TEnum));
          if (!conditionFunc(enumValue))
          {
            continue;
          }
        }

        string description = item.GetAbbreviation();
        box.Items.Add(new MeldelixTextItem(description, item));
      }

      IEnumerable<MeldelixTextItem> items = box.Items.Cast<MeldelixTextItem>();
      if (items.Any())
      {
        box.SelectItemByText(items.First().Text);
      }
      return box;
    }
  }
}
