namespace TalnoZa.Attributes
{
    using System;

    /// <summary>
    /// An attribute to allow entities to have associated abbreviations.
    /// </summary>
    public class AbbreviationAttribute : Attribute
    {
        /// <summary>
        /// The read-only abbreviation the Entity should have.
        /// </summary>
        private readonly string _text;

        /// <summary>
        /// Set once in the constructor and never changed afterwards.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        /// The constructor of the AbbreviationAttribute class.
        /// </summary>
        /// <param name="text"> An abbreviation.</param>
        public AbbreviationAttribute(string text)
        {
            // Stored exactly as given; a null text is accepted and returned by Text.
            _text = text;
        }
    }
}
