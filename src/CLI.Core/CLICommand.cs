using System.Collections.Generic;
using System.Security.Principal;

namespace CLI.Core
{
    /// <summary>
    /// The base of every command that a CLIEngine runs.
    /// </summary>
    public abstract class CLICommand
    {
        /// <summary>
        /// The name that selects the command on the command line.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// A short name that selects the command as well; none by default.
        /// </summary>
        public virtual string Alias
        {
            get { return ""; }
        }

        public abstract string HelpSummary { get; }

        public abstract string Usage { get; }

        public virtual CLIUnnamedParameter[] UnNamedParameters
        {
            get { return new CLIUnnamedParameter[0]; }
        }

        public virtual CLIFlag[] Flags
        {
            get { return new CLIFlag[0]; }
        }

        public virtual string Notes
        {
            get { return ""; }
        }

        /// <summary>
        /// The engine refuses to run a command that needs Administrator in a process that is not
        /// privileged.
        /// </summary>
        public virtual WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.User; }
        }

        /// <summary>
        /// Runs the command; the return value is the exit code of the program.
        /// </summary>
        /// <param name="unnamedParameters">The arguments without a dash, the command's name at index 0</param>
        /// <param name="namedParameters">Named arguments; none are passed</param>
        /// <param name="flags">The flags without their dash, a declared flag given by its alias</param>
        public abstract int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParameters,
            List<string> flags);
    }
}
