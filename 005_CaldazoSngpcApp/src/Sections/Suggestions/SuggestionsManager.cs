/*
 * Keeps an ordered list of suggestion handlers behind one shared static instance. Callers register
 * handlers and then ask for the first one whose IsErrorMatch accepts an error text. Both
 * operations lock the same list, so registration and lookup from different threads do not
 * interleave. Registration order decides which handler wins when several match, and the lookup
 * returns null when none does.
 */
using System;
using System.Collections.Generic;

namespace Caldazo.Sngpc.App.Sections.Suggestions
{
    public class SuggestionsManager
    {
        private static SuggestionsManager instance = new SuggestionsManager();

        public static SuggestionsManager Instance
        {
            get { return SuggestionsManager.instance; }
        }

        private List<ISuggestion> mobjSuggestionsList = new List<ISuggestion>();

        public SuggestionsManager()
        {
        }

        public void RegisterSuggestion(ISuggestion suggestion)
        {
            lock (mobjSuggestionsList)
            {
                // A handler already present, by Contains equality, is skipped, so registering
                // twice keeps a single entry in its first position.
                if (mobjSuggestionsList.Contains(suggestion) == false)
                {
                    mobjSuggestionsList.Add(suggestion);
                }
            }
        }

        public ISuggestion GetSugestionByError(String errorText)
        {
            lock (mobjSuggestionsList)
            {
                // The list is checked in insertion order and stops at the first match, so a
                // catch-all handler registered early hides every handler registered after it.
                foreach (ISuggestion suggestion in mobjSuggestionsList)
                {
                    if (suggestion.IsErrorMatch(errorText))
                    {
                        return suggestion;
                    }
                }
                return null;
            }
        }
    }
}
