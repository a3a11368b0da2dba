// Stand-in for Fungus's CommandInfo attribute: the category, name and help text a command shows in the flowchart editor.
using System;

namespace Fungus
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandInfoAttribute : Attribute
    {
        public CommandInfoAttribute(string category, string commandName, string helpText, int priority = 0)
        {
            Category = category;
            CommandName = commandName;
            HelpText = helpText;
            Priority = priority;
        }

        public string Category { get; private set; }

        public string CommandName { get; private set; }

        public string HelpText { get; private set; }

        public int Priority { get; private set; }
    }
}
