// Stand-in for the attributes of Caldazo.CommandLine.Lib (the maker's command-line library, not
// served by any registry). Written from its caller: 009 Operations/DefaultOperation.
using System;

namespace Caldazo.CommandLine.Lib.Attributes
{
    /// <summary>
    /// Names an operation class; the runner picks it by name, or by IsDefault when no name is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class OperationAttribute : Attribute
    {
        public OperationAttribute(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// Marks a bool property that becomes true when its short or long flag is on the command line.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class OptionAttribute : Attribute
    {
        public OptionAttribute(string shortName, string longName)
        {
            ShortName = shortName;
            LongName = longName;
        }

        public string ShortName { get; private set; }

        public string LongName { get; private set; }
    }
}
