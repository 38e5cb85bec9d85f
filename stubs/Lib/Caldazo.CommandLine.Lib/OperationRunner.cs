// Stand-in for Caldazo.CommandLine.Lib.OperationRunner (the maker's command-line library, not
// served by any registry). Written from its caller: 009 Program and Operations/DefaultOperation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Caldazo.CommandLine.Lib.Attributes;
using Caldazo.CommandLine.Lib.Exceptions;
using Caldazo.CommandLine.Lib.Operations;

namespace Caldazo.CommandLine.Lib
{
    /// <summary>
    /// Picks the operation named by the first argument that is not a flag (or the default one),
    /// sets its [Option] properties from the flags and executes it. A wrong command line prints
    /// the usage and throws OperationClException.
    /// </summary>
    public class OperationRunner
    {
        private readonly string[] _args;
        private readonly List<Type> _operations = new List<Type>();

        public OperationRunner(string[] args)
        {
            _args = args ?? new string[0];
        }

        public void LoadOperations(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (!type.IsAbstract && typeof(IOperation).IsAssignableFrom(type) &&
                    type.GetCustomAttributes(typeof(OperationAttribute), false).Any())
                    _operations.Add(type);
            }
        }

        public void Run()
        {
            string name = _args.FirstOrDefault(x => !x.StartsWith("-"));
            var optionArgs = _args.ToList();
            if (name != null)
                optionArgs.Remove(name);

            Type type = name == null
                ? _operations.FirstOrDefault(x => GetOperation(x).IsDefault)
                : _operations.FirstOrDefault(x => string.Equals(GetOperation(x).Name, name, StringComparison.OrdinalIgnoreCase));
            if (type == null)
                throw Fail(name == null ? "Nenhuma operação informada." : "Operação desconhecida: '" + name + "'.");

            var operation = (IOperation)Activator.CreateInstance(type);
            SetOptions(operation, optionArgs);
            operation.Execute();
        }

        private static OperationAttribute GetOperation(Type type)
        {
            return (OperationAttribute)type.GetCustomAttributes(typeof(OperationAttribute), false).First();
        }

        private void SetOptions(IOperation operation, List<string> optionArgs)
        {
            var properties = operation.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(x => new { Property = x, Option = (OptionAttribute)x.GetCustomAttributes(typeof(OptionAttribute), true).FirstOrDefault() })
                .Where(x => x.Option != null)
                .ToList();

            foreach (string flag in optionArgs)
            {
                var match = properties.FirstOrDefault(x => flag == x.Option.ShortName || flag == x.Option.LongName);
                if (match == null)
                    throw Fail("Opção desconhecida: '" + flag + "'.");

                match.Property.SetValue(operation, true, null);
            }
        }

        private OperationClException Fail(string message)
        {
            Console.WriteLine(message);
            Console.WriteLine("Uso: <programa> [operação] [opções]");
            foreach (var type in _operations)
            {
                var operation = GetOperation(type);
                Console.WriteLine("  {0}{1}\t{2}", operation.Name, operation.IsDefault ? " (padrão)" : "", operation.Description);
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var option = (OptionAttribute)property.GetCustomAttributes(typeof(OptionAttribute), true).FirstOrDefault();
                    if (option != null)
                        Console.WriteLine("    {0}, {1}", option.ShortName, option.LongName);
                }
            }
            return new OperationClException(message);
        }
    }
}
