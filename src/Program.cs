/*
 * Registers each testset command with a CLIEngine and returns the exit code from the engine's
 * Execute for the given arguments.
 */
using System.Security.Principal;

using CLI.Core;

namespace TestsMgr
{
    class Program
    {
        /// <param name="args">
        /// The first arg is the command you want to run.
        /// </param>
        static int Main(string[] args)
        {
            CLIEngine engine = new CLIEngine("TestMgr.exe");
            engine.Commands.Add(new GetTestsetsAllDirectoryCommand());
            engine.Commands.Add(new SetTestsetsAllDirectoryCommand()); 
            engine.Commands.Add(new GetTestsetsCommand());
            engine.Commands.Add(new GetCurrentCommand());
            engine.Commands.Add(new IsCurrentCommand());
            engine.Commands.Add(new SetCurrentCommand());
            engine.Commands.Add(new RemoveTestsetCommand());
            engine.Commands.Add(new RemoveAllTestsetsCommand());          
            engine.Commands.Add(new GetDefaultCommand());
            engine.Commands.Add(new SetDefaultCommand());
            // The int from Execute becomes the process exit code; the commands use 0 for success
            // and a non-zero value for failure.
            return engine.Execute(args);
        }
    }
}
