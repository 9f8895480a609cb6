using System;
using System.IO;

namespace TestsetManagement.Core
{
    /// <summary>
    /// Finds, marks and removes the testsets installed in the repository folder.
    /// </summary>
    public static class TestsetManager
    {
        /// <summary>
        /// The environment variable that holds the repository folder.
        /// </summary>
        public const string RepositoryVariable = "BREWMP_TESTSETS_ALL";

        /// <summary>
        /// Raised with progress messages while MakeCurrent runs.
        /// </summary>
        public static event GenericStaticMessageEventHandler MessageAvailable;

        /// <summary>
        /// The repository folder from the environment, else the one saved by the last
        /// SetRepositoryDirectory, else null.
        /// </summary>
        public static string RepositoryDirectory
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(RepositoryVariable);
                if (path == null && File.Exists(SavedRepositoryFile))
                {
                    path = File.ReadAllText(SavedRepositoryFile);
                }
                return path;
            }
        }

        /// <summary>
        /// The file that keeps the repository folder between runs, beside the results file.
        /// </summary>
        static string SavedRepositoryFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    @"Talvavan\Brew MP\TK", RepositoryVariable);
            }
        }

        /// <summary>
        /// Saves the path as given, for this process and for later runs.
        /// </summary>
        public static void SetRepositoryDirectory(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SavedRepositoryFile));
            File.WriteAllText(SavedRepositoryFile, path);
            Environment.SetEnvironmentVariable(RepositoryVariable, path);
        }

        /// <summary>
        /// Returns the installed testsets sorted by name.
        /// </summary>
        public static Testset[] GetTestsets()
        {
            string repository = RepositoryDirectory;
            if (string.IsNullOrEmpty(repository))
            {
                throw new InvalidOperationException(RepositoryVariable + " env has not been set");
            }

            string[] directories = Directory.GetDirectories(repository);
            Array.Sort(directories, StringComparer.Ordinal);
            Testset[] testsets = new Testset[directories.Length];
            for (int i = 0; i < directories.Length; i++)
            {
                testsets[i] = new Testset(directories[i]);
            }
            return testsets;
        }

        /// <summary>
        /// Returns the testset named id, else the one whose folder is id, else null.
        /// </summary>
        public static Testset GetTestset(string id)
        {
            Testset[] testsets = GetTestsets();
            foreach (Testset testset in testsets)
            {
                if (testset.Name == id)
                {
                    return testset;
                }
            }

            string directoryPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(id));
            foreach (Testset testset in testsets)
            {
                if (testset.DirectoryPath == directoryPath)
                {
                    return testset;
                }
            }
            return null;
        }

        /// <summary>
        /// Makes the testset that id names the current, that is the default, one.
        /// </summary>
        public static void MakeCurrent(string id)
        {
            OnMessageAvailable(string.Format("Looking for testset \"{0}\".", id));
            Testset testset = GetTestset(id);
            if (testset == null)
            {
                throw new InvalidOperationException(string.Format("Unable to find testset \"{0}\".", id));
            }

            try
            {
                testset.MakeDefault();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(
                    string.Format("Unable to make testset \"{0}\" current.", testset.Name), e);
            }
            OnMessageAvailable(string.Format("Testset \"{0}\" is now current.", testset.Name));
        }

        /// <summary>
        /// Deletes the testset's folder and everything in it.
        /// </summary>
        public static void Remove(Testset testset)
        {
            Directory.Delete(testset.DirectoryPath, true);
        }

        /// <summary>
        /// Removes every installed testset and keeps the repository folder.
        /// </summary>
        public static void RemoveAll()
        {
            foreach (Testset testset in GetTestsets())
            {
                Remove(testset);
            }
        }

        static void OnMessageAvailable(string message)
        {
            if (MessageAvailable != null)
            {
                MessageAvailable(new GenericMessageEventArgs(message));
            }
        }
    }
}
