/*
 * Dispatches a command line to one of the registered commands. Execute handles "help" itself;
 * otherwise it looks the command up by name or alias, checks the privilege level, splits the
 * arguments into flags and unnamed parameters, and calls the command. Any exception is turned into
 * printed messages and a return of -1. Commands must be added to Commands before Execute runs, and
 * both lookup and the listing follow list order.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace CLI.Core
{
    /// <summary>
    /// Picks a command from the first argument, hands it the rest and returns its exit code.
    /// </summary>
    public class CLIEngine
    {
        /// <summary>
        /// Used only in the usage and help text.
        /// </summary>
        string exeName;
        /// <summary>
        /// Registration order decides the listing order and which command wins when two share a
        /// name or alias.
        /// </summary>
        List<CLICommand> commands = new List<CLICommand>();

        /// <param name="exeName">The program's name, shown in the help</param>
        public CLIEngine(string exeName)
        {
            this.exeName = exeName;
        }

        /// <summary>
        /// Returns the live list, so callers register commands by adding to it.
        /// </summary>
        public List<CLICommand> Commands
        {
            get { return commands; }
        }

        public int Execute(string[] args)
        {
            // The comparison ignores case, so a command named "help" could never be reached; with
            // no arguments at all the list is printed too.
            if (args.Length == 0 || args[0].Equals("help", StringComparison.OrdinalIgnoreCase))
            {
                // Arguments after args[1] are ignored, so "help sd x" shows the help for sd.
                if (args.Length < 2)
                {
                    WriteCommandList();
                    return 0;
                }
                CLICommand helpCommand = FindCommand(args[1]);
                if (helpCommand == null)
                {
                    return WriteUnknownCommand(args[1]);
                }
                WriteCommandHelp(helpCommand);
                return 0;
            }

            // Matching ignores case, so "SD", "sd" and "SetDefault" select the same command.
            CLICommand command = FindCommand(args[0]);
            if (command == null)
            {
                return WriteUnknownCommand(args[0]);
            }

            // Only the Administrator level is checked; a command declaring any other role runs in
            // any process.
            if (command.RequiredExecutionLevel == WindowsBuiltInRole.Administrator && !Environment.IsPrivilegedProcess)
            {
                Console.WriteLine("The command {0} must be run as an administrator.", command.Name);
                return -1;
            }

            // The command's own name stays at index 0 of the unnamed parameters.
            List<string> unnamedParameters = new List<string>();
            List<string> flags = new List<string>();
            // Any argument starting with a dash becomes a flag, so an unnamed value can never
            // begin with "-".
            foreach (string arg in args)
            {
                if (arg.StartsWith("-"))
                {
                    // The dash is stripped before the lookup, so "-Silent" is matched as "Silent".
                    flags.Add(GetFlagAlias(command, arg.Substring(1)));
                }
                else
                {
                    unnamedParameters.Add(arg);
                }
            }

            try
            {
                // The named-parameter dictionary is always empty.
                return command.Execute(unnamedParameters, new Dictionary<string, string>(), flags);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // Only one level of inner exception is printed.
                if (e.InnerException != null)
                {
                    Console.WriteLine(e.InnerException.Message);
                }
                // Only parameter errors also print the usage line.
                if (e is CLIParameterException)
                {
                    Console.WriteLine("Usage: {0} {1}", exeName, command.Usage);
                }
                // A parent process on Unix sees this -1 as exit code 255.
                return -1;
            }
        }

        private CLICommand FindCommand(string name)
        {
            foreach (CLICommand command in commands)
            {
                // The first command in list order that matches either its name or its alias is
                // returned.
                if (name.Equals(command.Name, StringComparison.OrdinalIgnoreCase)
                    || name.Equals(command.Alias, StringComparison.OrdinalIgnoreCase))
                {
                    return command;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the alias of the declared flag that the typed flag names, or the flag as typed.
        /// </summary>
        private string GetFlagAlias(CLICommand command, string flag)
        {
            foreach (CLIFlag declared in command.Flags)
            {
                if (flag.Equals(declared.Name, StringComparison.OrdinalIgnoreCase)
                    || flag.Equals(declared.Alias, StringComparison.OrdinalIgnoreCase))
                {
                    // For a flag declared as ("Silent", "s"), both "Silent" and "s" come back as
                    // "s".
                    return declared.Alias;
                }
            }
            // An undeclared flag passes through as typed, including its case.
            return flag;
        }

        private int WriteUnknownCommand(string name)
        {
            Console.WriteLine("Unknown command \"{0}\".", name);
            WriteCommandList();
            return -1;
        }

        private void WriteCommandList()
        {
            Console.WriteLine("Usage: {0} <command> [parameters] [-flags]", exeName);
            Console.WriteLine();
            Console.WriteLine("Commands:");
            foreach (CLICommand command in commands)
            {
                // The name is padded to 25 columns and the alias to 5; a longer name is not cut
                // but pushes the later columns right.
                Console.WriteLine("  {0,-25} {1,-5} {2}", command.Name, command.Alias, command.HelpSummary);
            }
            Console.WriteLine();
            Console.WriteLine("Run \"{0} help <command>\" for the details of one command.", exeName);
        }

        private void WriteCommandHelp(CLICommand command)
        {
            Console.WriteLine("Usage: {0} {1}", exeName, command.Usage);
            Console.WriteLine();
            Console.WriteLine(command.HelpSummary);

            // Parameters with an empty name only stand for the extra parameter that selects file output.
            foreach (CLIUnnamedParameter parameter in command.UnNamedParameters)
            {
                if (!string.IsNullOrEmpty(parameter.Name))
                {
                    Console.WriteLine("  {0}: {1}", parameter.Name, parameter.Description);
                }
            }
            foreach (CLIFlag flag in command.Flags)
            {
                // Each flag is printed as "-Name (-Alias): description".
                Console.WriteLine("  -{0} (-{1}): {2}", flag.Name, flag.Alias, flag.Description);
            }
            // The notes section, with its blank line and heading, appears only when the notes are
            // non-empty.
            if (!string.IsNullOrEmpty(command.Notes))
            {
                Console.WriteLine();
                Console.WriteLine("Notes:");
                Console.WriteLine(command.Notes);
            }
        }
    }
}
