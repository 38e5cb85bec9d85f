/*
 * Maps LOG rows, each holding a date, a nature code and the data before and after a change.
 * PreviousData and NextData are kept as UTF-8 byte arrays, so their text is stored as given, while
 * other string fields pass through the base indexer's upper-casing. Insert, Update and Delete
 * wrappers expose the object to data-binding designers.
 */
using System;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Log : PsicoDataObject
    {
        /// <summary>
        /// Logon efetuado
        /// </summary>
        public const Int32 NT_LOGIN = 3;
        public const Int32 NT_CHANGE_LOGIN = 4;

        public Log()
            : base("LOG")
        {

        }

        /// <summary>
        /// Construtor com identificação/chave
        /// </summary>
        /// <param name="lngId">Identificador para localizar o registro</param>
        public Log(Int64 lngId)
            : this()
        {
            // lngId is bound as a query parameter rather than written into the SQL text.
            SelectInternal("SELECT * FROM LOG WHERE ID = ?", lngId);
        }

        #region Properties
        public Int64 Id
        {
            get
            {
                return Convert.ToInt64(this["ID"]);
            }
            set
            {
                this["ID"] = value;
            }
        }

        public DateTime LogDate
        {
            get
            {
                return Convert.ToDateTime(this["LOG_DATE"]);
            }
            set
            {
                this["LOG_DATE"] = value;
            }
        }

        public Int32 Nature
        {
            get
            {
                return Convert.ToInt32(this["NATURE"]);
            }
            set
            {
                this["NATURE"] = value;
            }
        }

        public String PreviousData
        {
            get
            {
                // The column is read as bytes. A value that is not a byte array, such as DBNull
                // for an empty column, comes back as null instead of throwing.
                var data = this["PREVIOUS_DATA"] as Byte[];
                if (data == null)
                {
                    return null;
                }
                return Encoding.UTF8.GetString(data);
            }
            set
            {
                // Storing bytes instead of a string keeps the text out of the indexer's
                // upper-casing, so the original case survives a round trip.
                var data = Encoding.UTF8.GetBytes(value);
                this["PREVIOUS_DATA"] = data;
            }            
        }

        public String NextData
        {
            get
            {
                // Same byte conversion as PreviousData: null when the column holds no byte array.
                var data = this["NEXT_DATA"] as Byte[];
                if (data == null)
                {
                    return null;
                }
                return Encoding.UTF8.GetString(data);
            }
            set
            {
                var data = Encoding.UTF8.GetBytes(value);
                this["NEXT_DATA"] = data;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The key column is named in lower case here; the base indexer also lowercases names
        /// before looking them up in FieldsHash.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }
        #endregion

        /// <summary>
        /// Cria uma nova instancia de um objeto vazio
        /// </summary>
        /// <returns>Objeto criado</returns>
        public override DataObject CreateNew()
        {
            return new Log();
        }

        /// <summary>
        /// Static wrappers marked with DataObjectMethod so that design-time data sources can call
        /// insert, update and delete. Each one returns the object that the base call returns.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Log Insert(Log l)
        {
            return (Log)l.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Log Update(Log l)
        {
            return (Log)l.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Log l)
        {
            l.Delete();
        }

    }
}
