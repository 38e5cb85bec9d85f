/*
 * Holds an ordered list of name/value pairs and looks pairs up in either direction. By name it
 * uses an exact string comparison; by value, both sides are turned into integers through
 * DataConvert.ToInt32 and then compared. Every lookup scans the list in order and returns the
 * first match, so with duplicate names or values the earliest pair wins. NameValue is the mutable
 * pair type the list stores.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace TalnoZa
{
    /// <summary>
    /// Classe que implementa uma lista de constantes
    /// </summary>
    public class ConstantsList
    {
        /// <summary>
        /// The order of this list is the order of Names, Values and every lookup.
        /// </summary>
        private List<NameValue> mobjNameValuesList = new List<NameValue>();

        /// <summary>
        /// Contrutor desta classe
        /// </summary>
        /// <param name="nameValues"></param>
        public ConstantsList(NameValue[] nameValues)
        {
            // Copies the array's element references into the list; a null array makes AddRange
            // throw ArgumentNullException.
            mobjNameValuesList.AddRange(nameValues);
        }
        /// <summary>
        /// Returns the live list, not a copy, so adding or removing through it changes what every
        /// other member sees.
        /// </summary>
        public List<NameValue> GetNameValues()
        {
            return mobjNameValuesList;
        }
        /// <summary>
        /// Nomes das constantes
        /// </summary>
        public string[] Names
        {
            get
            {
                // Builds a new array on every read, in list order, so Names[i] belongs with
                // Values[i].
                List<string> names = new List<string>();
                foreach (NameValue namevalue in mobjNameValuesList)
                {
                    names.Add(namevalue.Name);
                }
                return names.ToArray();
            }
        }

        /// <summary>
        /// Valores das constantes
        /// </summary>
        public object[] Values
        {
            get
            {
                // Like Names, a fresh array in list order, so changing it does not touch the
                // stored pairs.
                List<object> valuesList = new List<object>();
                foreach (NameValue namevalue in mobjNameValuesList)
                {
                    valuesList.Add(namevalue.Value);
                }
                return valuesList.ToArray();
            }
        }

        /// <summary>
        /// Returns null for null or DBNull.Value. Otherwise each stored value and the argument go
        /// through DataConvert.ToInt32 with 0, and the two Int32 results are compared rather than
        /// the original objects.
        /// </summary>
        public string GetNameByValue(object value)
        {
            foreach (NameValue namevalue in mobjNameValuesList)
            {
                if (value != DBNull.Value && value != null)
                {
                    if (DataConvert.ToInt32(namevalue.Value, 0).Equals(DataConvert.ToInt32(value, 0)))
                    {
                        return namevalue.Name;
                    }
                }
            }
            // Reached when no pair matched, or when value was null or DBNull.
            return null;
        }

        public object GetValueByName(string name)
        {
            foreach (NameValue namevalue in mobjNameValuesList)
            {
                // String.Compare with no options is case-sensitive and culture-aware; a null name
                // matches a pair whose Name is null.
                if (String.Compare(name, namevalue.Name) == 0)
                {
                    return namevalue.Value;
                }
            }
            // Returns null both when no name matches and when the matching pair's own value is
            // null, so callers cannot tell those cases apart.
            return null;
        }

        /// <summary>
        /// Esta classe auxiliar implementa um par nome valor
        /// </summary>
        public class NameValue
        {
            /// <summary>
            /// Plain backing fields; both can be changed after construction through the setters.
            /// </summary>
            private string mstrName;
            private object mobjValue;

            /// <summary>
            /// Construtor desta classe
            /// </summary>
            /// <param name="name">Nome</param>
            /// <param name="value">Valor</param>
            public NameValue(string name, object value)
            {
                mstrName = name;
                mobjValue = value;
            }

            /// <summary>
            /// Nome
            /// </summary>
            public string Name
            {
                get
                {
                    return mstrName;
                }
                set
                {
                    mstrName = value;
                }
            }

            /// <summary>
            /// Valor
            /// </summary>
            public object Value
            {
                get
                {
                    return mobjValue;
                }
                set
                {
                    mobjValue = value;
                }
            }
        }
    }
}
