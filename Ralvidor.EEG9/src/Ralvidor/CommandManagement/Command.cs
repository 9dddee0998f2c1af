namespace Ralvidor.CommandManagement
{
    /// <summary>
    /// One command of a form, known by its ID, bound to any number of controls (its instances).
    /// Enabled and Checked are passed on to every instance through the executor of its control
    /// type; a click on an instance, or Execute, runs the command's handler while it is enabled.
    /// </summary>
    public class Command
    {
        public delegate void ExecuteHandler(Command cmd);
        public delegate void UpdateHandler(Command cmd);

        public Command(string strID, ExecuteHandler handlerExecute, UpdateHandler handlerUpdate)
        {
            ID = strID;
            OnExecute = handlerExecute;
            OnUpdate = handlerUpdate;
            CommandInstances = new CommandInstanceCollection(this);
        }

        public string ID { get; private set; }

        /// <summary>The manager the command was added to; its executors serve the instances.</summary>
        public CommandManager Manager { get; internal set; }

        public CommandInstanceCollection CommandInstances { get; private set; }

        /// <summary>The instance whose click runs the handler now; null when run from code.</summary>
        public object Sender { get; private set; }

        public ExecuteHandler OnExecute;
        public UpdateHandler OnUpdate;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                foreach (object item in CommandInstances)
                    Manager.GetCommandExecutor(item).Enable(item, value);
            }
        }

        public bool Checked
        {
            get { return check; }
            set
            {
                check = value;
                foreach (object item in CommandInstances)
                    Manager.GetCommandExecutor(item).Check(item, value);
            }
        }

        public void Execute()
        {
            Execute(null);
        }

        /// <summary>
        /// Runs the handler when the command is on, as its buttons show it: a command that is off
        /// (run by its key) does nothing, as its disabled button.
        /// </summary>
        public void Execute(object sender)
        {
            if (!Enabled)
                return;
            Sender = sender;
            try
            {
                if (OnExecute != null)
                    OnExecute(this);
            }
            finally
            {
                Sender = null;
            }
        }

        /// <summary>Lets the update handler set Enabled and Checked anew.</summary>
        public void ProcessUpdates()
        {
            if (OnUpdate != null)
                OnUpdate(this);
        }

        private bool enabled = true;
        private bool check = false;
    }
}
