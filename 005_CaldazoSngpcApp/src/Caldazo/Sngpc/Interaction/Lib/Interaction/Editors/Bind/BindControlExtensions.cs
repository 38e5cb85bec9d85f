/*
 * Builds on BindControl's OnLoad, OnSave, Required and Validate hooks to bind text boxes to model
 * values. Dates are written to the box as day/month/year text on load and parsed back from the box
 * text on save, and the required checks read the box Text. Each method returns whatever the
 * underlying hook returns, so calls can be chained.
 */
using System;
using System.Windows.Forms;
using TalnoZa.MeldelixText;
using static TalnoZa.Utils.String;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind
{
    public static class BindControlExtensions
    {
        public static BindControl<MeldelixTextBox, TModel> OnLoadDate<TModel>(
            this BindControl<MeldelixTextBox, TModel> bindControl, Func<TModel, DateTime> func)
        {
            return bindControl.OnLoad((box, model) => { box.Text = func(model).ToString("dd/MM/yyyy"); });
        }

        public static BindControl<MeldelixTextBox, TModel> OnLoadDate<TModel>(
            this BindControl<MeldelixTextBox, TModel> bindControl, Func<TModel, DateTime?> func)
        {
            // A null date leaves the box text untouched, so whatever the box held before loading
            // stays there.
            return bindControl.OnLoad((box, model) =>
            {
                var date = func(model);
                if (date != null)
                    box.Text = date.Value.ToString("dd/MM/yyyy");
            });
        }

        public static BindControl<MeldelixTextBox, TModel> OnSaveDate<TModel>(
            this BindControl<MeldelixTextBox, TModel> bindControl, Action<DateTime, TModel> action)
        {
            // DateTime.Parse reads the text with the current culture and throws a FormatException
            // on empty or unreadable text, so action is never called with a bad value.
            return bindControl.OnSave((box, model) => { action(DateTime.Parse(box.Text), model); });
        }

        public static BindControl<TMeldelixTextBox, TModel> Required<TMeldelixTextBox, TModel>(
            this BindControl<TMeldelixTextBox, TModel> bindControl, string errorMessage = "")
            where TMeldelixTextBox : MeldelixTextBox
        {
            return bindControl.Required(x => x.Text, errorMessage);
        }

        public static BindControl<TextBox, TModel> Required<TModel>(this BindControl<TextBox, TModel> bindControl,
            string errorMessage = "")
        {
            return bindControl.Required(x => x.Text, errorMessage);
        }

        public static BindControl<TMeldelixTextBox, TModel> RequiredIf<TMeldelixTextBox, TModel>(
            this BindControl<TMeldelixTextBox, TModel> bindControl, Func<bool> func, string errorMessage = "")
            where TMeldelixTextBox : MeldelixTextBox
        {
            // Passes when the condition is false or the text is not empty. func is called at every
            // validation, not once at binding, so the condition can change between checks. For
            // example, func returning true with empty text fails with errorMessage.
            return bindControl.Validate(box => !func() || !box.Text.IsEmpty(), errorMessage);
        }

        public static BindControl<TextBox, TModel> RequiredIf<TModel>(
            this BindControl<TextBox, TModel> bindControl,
            Func<bool> func, string errorMessage = "")
        {
            return bindControl.Validate(box => !func() || !box.Text.IsEmpty(), errorMessage);
        }
    }
}
