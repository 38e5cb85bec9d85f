using System;

namespace Caldazo.Psicotropicos.Lib.Attributes {
    /// <summary>
    /// Attribute that generates an abbreviated text from a full count of values
    /// </summary>
    public class AbbrevAttribute : Attribute {
        readonly string _text;

        /// <summary>
        /// A null text throws at the point the attribute is constructed.
        /// </summary>
        public AbbrevAttribute(string text) {
            if (text == null) {
                throw new ArgumentNullException("text");
            }
            _text = text;
        }

        public string Text { get { return _text; } }
    }
}
