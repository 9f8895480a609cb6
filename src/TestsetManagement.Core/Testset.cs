using System.IO;

namespace TestsetManagement.Core
{
    /// <summary>
    /// A testset installed as a folder directly inside the repository folder.
    /// </summary>
    public class Testset
    {
        /// <summary>
        /// An empty file of this name in the testset's folder marks the default testset.
        /// </summary>
        const string DefaultMarker = "Default";

        public Testset(string directoryPath)
        {
            DirectoryPath = Path.GetFullPath(directoryPath);
            Name = Path.GetFileName(DirectoryPath);
        }

        /// <summary>
        /// The name of the testset's folder.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The full path of the testset's folder.
        /// </summary>
        public string DirectoryPath { get; private set; }

        public bool IsDefault
        {
            get { return File.Exists(Path.Combine(DirectoryPath, DefaultMarker)); }
        }

        /// <summary>
        /// Removes the default marker from every testset of the repository and places it in this one.
        /// </summary>
        public void MakeDefault()
        {
            foreach (Testset testset in TestsetManager.GetTestsets())
            {
                File.Delete(Path.Combine(testset.DirectoryPath, DefaultMarker));
            }
            File.Create(Path.Combine(DirectoryPath, DefaultMarker)).Dispose();
        }
    }
}
