/*
 * Immutable warning made of a title and a description, both fixed at construction and exposed
 * read-only.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    using System;
    
    public class WarningItem
    {
        
        private string mstrTitle = string.Empty;
        
        private string mstrDescription = string.Empty;
        
        /// <summary>
        /// A null title or description throws ArgumentNullException, so neither property ever
        /// returns null; empty strings are accepted.
        /// </summary>
        public WarningItem(string title, string description)
        {
            if ((title == null))
            {
                throw new ArgumentNullException("title");
            }

            if ((description == null))
            {
                throw new ArgumentNullException("description");
            }

            this.mstrTitle = title;
            this.mstrDescription = description;
        }
        
        public string Title
        {
            get
            {
                return this.mstrTitle;
            }
        }
        
        public string Description
        {
            get
            {
                return this.mstrDescription;
            }
        }
    }
}
