/*
 * Entry point: sets up IoC, sends Trace output to the console, then runs the operation chosen by
 * the arguments and prints any exception that escapes.
 */
using System;
using System.Diagnostics;
using Caldazo.CommandLine.Lib;
using Sngpc.Service.Cl.Domain.Services.Impl;
using Sngpc.Service.Cl.Domain.Services.Interfaces;

namespace Sngpc.Service.Cl          
{
    class Program
    {
        static void Main(string[] args)
        {
            // This comes first because operations and services fill their fields through I.Solve
            // in their constructors.
            Initialize.IoC();

            var operationRunner = new OperationRunner(args);
            try
            {
                Trace.Listeners.Add(new ConsoleTraceListener());

                operationRunner.LoadOperations(typeof(Program).Assembly);
                operationRunner.Run();
            }
            catch (Caldazo.CommandLine.Lib.Exceptions.OperationClException e)
            {
                Console.WriteLine("ERRO:");
                Console.WriteLine(e.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERRO:");
                Console.WriteLine(ex.ToString());
            }
        }
    }
}
