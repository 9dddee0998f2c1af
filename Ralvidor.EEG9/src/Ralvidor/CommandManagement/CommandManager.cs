using System;
using System.Collections.Generic;

namespace Ralvidor.CommandManagement
{
    /// <summary>
    /// The commands of a form by ID, and the executors that bind each kind of control to them.
    /// A control takes the executor registered for its own type or for the nearest base type.
    /// </summary>
    public class CommandManager
    {
        public CommandManager()
        {
            RegisterCommandExecutor(typeof(Elegant.Ui.Button), new RibbonButtonCommandExecutor());
            RegisterCommandExecutor(typeof(Elegant.Ui.ToggleButton), new RibbonToggleButtonCommandExecutor());
            RegisterCommandExecutor(typeof(Elegant.Ui.SplitButton), new RibbonSplitButtonCommandExecutor());
            RegisterCommandExecutor(typeof(Elegant.Ui.CheckBox), new RibbonCheckBoxCommandExecutor());
            RegisterCommandExecutor(typeof(Elegant.Ui.Gallery), new RibbonSplitGalleryCommandExecutor());
        }

        /// <summary>The command of that ID, or null.</summary>
        public Command this[string strID]
        {
            get
            {
                Command cmd;
                return commands.TryGetValue(strID, out cmd) ? cmd : null;
            }
        }

        public IEnumerable<Command> Commands
        {
            get { return commands.Values; }
        }

        public void Add(Command cmd)
        {
            cmd.Manager = this;
            commands.Add(cmd.ID, cmd);
        }

        public void RegisterCommandExecutor(Type controlType, CommandExecutor executor)
        {
            executors[controlType] = executor;
        }

        public CommandExecutor GetCommandExecutor(object item)
        {
            for (Type type = item.GetType(); type != null; type = type.BaseType)
            {
                CommandExecutor executor;
                if (executors.TryGetValue(type, out executor))
                    return executor;
            }
            throw new ArgumentException("No command executor for " + item.GetType().FullName);
        }

        /// <summary>Runs every command's update handler.</summary>
        public void ProcessUpdates()
        {
            foreach (Command cmd in commands.Values)
                cmd.ProcessUpdates();
        }

        private readonly Dictionary<string, Command> commands = new Dictionary<string, Command>();
        private readonly Dictionary<Type, CommandExecutor> executors = new Dictionary<Type, CommandExecutor>();
    }
}
