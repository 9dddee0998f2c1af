using System.Collections;

namespace Ralvidor.CommandManagement
{
    /// <summary>
    /// The controls bound to a command. An added control is handed to the executor of its type,
    /// which hooks its click, and takes the command's current Enabled and Checked state.
    /// </summary>
    public class CommandInstanceCollection : IEnumerable
    {
        internal CommandInstanceCollection(Command command)
        {
            this.command = command;
        }

        public void Add(params object[] items)
        {
            foreach (object item in items)
            {
                CommandExecutor executor = command.Manager.GetCommandExecutor(item);
                executor.InstanceAdded(item, command);
                instances.Add(item);
                executor.Enable(item, command.Enabled);
                executor.Check(item, command.Checked);
            }
        }

        public int Count
        {
            get { return instances.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return instances.GetEnumerator();
        }

        private readonly Command command;
        private readonly ArrayList instances = new ArrayList();
    }
}
