namespace CLI.Core
{
    /// <summary>
    /// Describes an argument given by position; one with an empty name is left out of the help.
    /// </summary>
    public class CLIUnnamedParameter
    {
        public CLIUnnamedParameter(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }
    }
}
