/*
 * Tests whether an error string matches, and builds a control suggesting a response to it.
 */
using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Sections.Suggestions
{
    public interface ISuggestion
    {
        Boolean IsErrorMatch(String error);
        Control CreateSuggestionControl(String error);
    }
}
