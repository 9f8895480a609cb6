namespace CLI.Core
{
    /// <summary>
    /// Describes a flag that a command reads; it reaches the command as its alias.
    /// </summary>
    public class CLIFlag
    {
        public CLIFlag(string name, string alias, string description)
        {
            Name = name;
            Alias = alias;
            Description = description;
        }

        public string Name { get; private set; }

        public string Alias { get; private set; }

        public string Description { get; private set; }
    }
}
