using System;
using System.Diagnostics;
using System.IO;

namespace TestsMgr.Tests
{
    /// <summary>
    /// Runs the built TestMgr.dll as a separate process, with its own app-data folder and a
    /// repository folder holding the given testsets.
    /// </summary>
    sealed class TestMgrProcess : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "TestMgrTests-" + Guid.NewGuid().ToString("N"));

        public TestMgrProcess(params string[] testsets)
        {
            Directory.CreateDirectory(ConfigDirectory);
            Directory.CreateDirectory(Repository);
            foreach (string testset in testsets)
            {
                Directory.CreateDirectory(Path.Combine(Repository, testset));
            }
        }

        public string ConfigDirectory
        {
            get { return Path.Combine(root, "config"); }
        }

        public string Repository
        {
            get { return Path.Combine(root, "repository"); }
        }

        /// <summary>
        /// The file that FileWriter and ResultsWriter write, under XDG_CONFIG_HOME.
        /// </summary>
        public string ResultsText
        {
            get { return File.ReadAllText(Path.Combine(ConfigDirectory, @"Talvavan\Brew MP\TK", "Results.txt")); }
        }

        /// <summary>
        /// Saves the repository folder through the program, as a user would.
        /// </summary>
        public TestMgrProcess WithRepository()
        {
            Xunit.Assert.Equal(0, Run("sta", Repository).ExitCode);
            return this;
        }

        public bool HasTestset(string name)
        {
            return Directory.Exists(Path.Combine(Repository, name));
        }

        public (int ExitCode, string Output) Run(params string[] args)
        {
            return RunWithInput(null, args);
        }

        /// <summary>
        /// Runs the program with the given text on standard input, which is closed afterwards.
        /// </summary>
        public (int ExitCode, string Output) RunWithInput(string input, params string[] args)
        {
            return Start(input, new[] { "dotnet", Path.Combine(AppContext.BaseDirectory, "TestMgr.dll") }, args);
        }

        /// <summary>
        /// Runs a copy of the program as the user nobody, so that the process is not privileged even
        /// when the tests run as root.
        /// </summary>
        public (int ExitCode, string Output) RunUnprivileged(params string[] args)
        {
            if (!Environment.IsPrivilegedProcess)
            {
                return Run(args);
            }
            string programDirectory = Path.Combine(root, "program");
            Directory.CreateDirectory(programDirectory);
            foreach (string file in new[] { "TestMgr.dll", "TestMgr.runtimeconfig.json", "TestMgr.deps.json" })
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(programDirectory, file), true);
            }
            string[] command = { "setpriv", "--reuid=65534", "--regid=65534", "--clear-groups", "dotnet",
                Path.Combine(programDirectory, "TestMgr.dll") };
            return Start(null, command, args);
        }

        (int ExitCode, string Output) Start(string input, string[] command, string[] args)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(command[0]);
            for (int i = 1; i < command.Length; i++)
            {
                startInfo.ArgumentList.Add(command[i]);
            }
            foreach (string arg in args)
            {
                startInfo.ArgumentList.Add(arg);
            }
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.Environment.Remove("BREWMP_TESTSETS_ALL");
            startInfo.Environment["XDG_CONFIG_HOME"] = ConfigDirectory;

            using (Process process = Process.Start(startInfo))
            {
                if (input != null)
                {
                    process.StandardInput.Write(input);
                }
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }
    }
}
