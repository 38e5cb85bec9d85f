/*
 * Represents one import line written as consecutive bracketed fields, such as "[a][b][]", stored
 * by zero-based position. Parsing checks the whole line's shape first and then pulls each field's
 * text. The indexer can read or set any position, while Count and ToString require positions 0 to
 * Count-1 to all be present. ToString writes the fields back in bracket form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets
{
    public class BracketLine
    {
        private readonly Dictionary<int, string> _fields = new Dictionary<int, string>();
        /// <summary>
        /// Captures the text between each pair of brackets, which may be empty. "[a][b][]" yields
        /// "a", "b" and "".
        /// </summary>
        private static readonly Regex _BRACKET_SEPARATOR_REGEX = new Regex(@"\[(?<value>[^\]]*)\]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// The whole line must be one or more bracket groups with nothing between them. Empty text
        /// or text outside brackets does not match.
        /// </summary>
        private static readonly Regex _STRUCT_VALIDATION_REGEX = new Regex(@"^(\[[^\]]*\])+$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        public BracketLine(String bracketLineText)
        {
            if (bracketLineText == null) throw new ArgumentNullException(nameof(bracketLineText));
            ParseLine(bracketLineText);
        }

        public BracketLine()
        {
            
        }

        /// <summary>
        /// Fields are numbered in match order from 0. Any structural mismatch aborts before any
        /// field is stored.
        /// </summary>
        private void ParseLine(String bracketLine)
        {
            if (!_STRUCT_VALIDATION_REGEX.IsMatch(bracketLine))
                throw new LineStructureIsNotValidException("Estrutura da linha não é válida:\r\n\r\n" + bracketLine);

            var index = 0;
            foreach (Match match in _BRACKET_SEPARATOR_REGEX.Matches(bracketLine))
            {
                _fields[index] = match.Groups["value"].Value;

                index++;
            }
        }

        /// <summary>
        /// Reading a position that was never stored throws KeyNotFoundException. Setting may add a
        /// new position, which can leave gaps.
        /// </summary>
        public string this[int index]
        {
            get
            {
                return _fields[index];
            }
            set
            {
                _fields[index] = value;
            }
        }

        public int Count
        {
            get
            {
                VeirifyOrderIntegrity();
                return _fields.Count;
            }
        }

        /// <summary>
        /// With positions {0, 2}, Count is 2 and position 1 is missing, so this throws
        /// InvalidOperationException.
        /// </summary>
        private void VeirifyOrderIntegrity()
        {
            for (int i = 0; i < _fields.Count; i++)
            {
                if (!_fields.ContainsKey(i))
                {
                    throw new InvalidOperationException("Os campos não estão devidamente ordenados: Erro na ordem " + i);
                }
            }
        }

        public override string ToString()
        {
            VeirifyOrderIntegrity();

            var stringBuilder = new StringBuilder();

            // The gap check above guarantees that every key falls within the array.
            var orderedFields = new string[_fields.Count];
            foreach (var index in _fields)
            {
                orderedFields[index.Key] = index.Value;
            }

            foreach (var field in orderedFields)
            {
                if (field == null)
                {
                    throw new InvalidOperationException("field = null");
                }

                stringBuilder.Append("[").Append(field).Append("]");
            }
            return stringBuilder.ToString();
        }
    }

    /// <summary>
    /// Signals a bad import line. HasFieldIndex tells the serializer whether the failure belongs to
    /// one field, which adds a per-field detail block to the report, or to the line as a whole.
    /// </summary>
    public class LineIsNotValidException : Exception
    {
        private readonly bool _hasFieldIndex;

        public LineIsNotValidException(String message, bool hasFieldIndex = true) : base(message)
        {
            _hasFieldIndex = hasFieldIndex;
        }

        public bool HasFieldIndex { get { return _hasFieldIndex; } }
    }
}
