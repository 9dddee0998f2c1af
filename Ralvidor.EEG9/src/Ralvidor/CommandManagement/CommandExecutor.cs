/*
 * Base for adapters that link UI controls to Command objects. InstanceAdded records each control
 * with its command, and subclasses hook a control event, find the command for the sender, and map
 * Enable and Check.
 */
namespace Ralvidor.CommandManagement
{
    public abstract class CommandExecutor
    {
        public virtual void InstanceAdded(object item, Command cmd)
        {
            // Hashtable.Add throws on a duplicate key, so a control can be registered only once.
            hashInstances.Add(item, cmd);
        }

        public abstract void Enable(object item, bool bEnable);
        public abstract void Check(object item, bool bCheck);

        /// <summary>
        /// Возвращает команду, связанную с объектом, ее вызвавшим.
        /// </summary>
        protected Command GetCommandForInstance(object item)
        {
            return hashInstances[item] as Command;
        }

        protected System.Collections.Hashtable hashInstances =
            new System.Collections.Hashtable();
    }
}
