/*
 * Maps one PATIENT row to an object through the PsicoDataObject base. Name, address, birthday and
 * gender are read from its column values, with a default given for each missing one.
 */
using System;
using System.Diagnostics;
using Bridevan.Biblioteca.DatabaseLib;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Bridevan.Biblioteca.DatabaseLib.DataObject;


namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DebuggerDisplay("Id = {Id}, Name = {Name}")]
    public sealed class Patient : PsicoDataObject
    {
        public Patient(): base("PATIENT")
        {
            
        }

        /// <summary>
        /// Loads the patient with the given id through a ? parameter instead of formatting the id
        /// into the text.
        /// </summary>
        public Patient(long id) : this()
        {
            this.SelectInternal("SELECT * FROM PATIENT WHERE ID = ?", id);
        }
        
        public long Id
        {
            get { return GetValue<long>("ID", 0L); }
            set { this.SetValue("ID", value); }
        }

        public string Name
        {
            get {return GetValue<string>("NAME", null); }
            set { this.SetValue("NAME", value);}
        }

        public string Address
        {
            get { return GetValue<string>("ADDRESS", null); }
            set { this.SetValue("ADDRESS", value);}
        }

        public DateTime Birthday
        {
            // A missing birthday reads as default(DateTime), which is DateTime.MinValue.
            get { return GetValue<DateTime>("BIRTHDAY", default(DateTime)); }
            set { this.SetValue("BIRTHDAY", value);}
        }

        public Gender Gender
        {
            // Stored as a small integer: read as Int16 and cast to Gender, written as int; a
            // missing value reads as Gender 0.
            get { return (Gender)GetValue<Int16>("GENDER", 0); }
            set { this.SetValue("GENDER", (int)value);}
        }

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Patient();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new []{"ID"}; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new []{"ID"}; }
        }
    }
}
