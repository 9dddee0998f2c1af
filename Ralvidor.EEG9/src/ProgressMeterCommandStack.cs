using System;
using System.Collections.Generic;
using Ralvidor.CommonData;


namespace Ralvidor.EEG9
{
    /// <summary>
    /// карточка сообщения интерфейсу
    /// </summary>
    internal class ProgressMeterCommandStackItem
    {
        /// <summary>
        /// The command.
        /// </summary>
        public ProgressMeterCommand Command;
        /// <summary>
        /// The value.
        /// </summary>
        public Int64 Value;


        /// <summary>
        /// The text.
        /// </summary>
        public String Text;

        public ProgressMeterCommandStackItem(ProgressMeterCommand Code, Int64 Value, String Text)
        {
            this.Command = Code;
            this.Value = Value;
            this.Text = Text;
        }

        /// <summary>
        /// Meant for debugging output only.
        /// </summary>
        public override string ToString()
        {
            return Command.ToString() + " " + Value.ToString() + " " + Text;
        }
    }
    /// <summary>
    /// стек сообщений интерфейсу
    /// </summary>
    internal class ProgressMeterCommandStack
    {
        /// <summary>
        /// Stack of items to notify UI.
        /// </summary>
        List<ProgressMeterCommandStackItem> CommandItemList;
        /// <summary>
        /// завершена ли работа
        /// </summary>
        public Boolean Completed{ get; private set;}
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressMeterCommandStack"/> class.
        /// </summary>
        public ProgressMeterCommandStack() 
        {
            Clear();
        }
        /// <summary>
        /// пустой ли стек сообщений
        /// </summary>
        public Boolean Empty
        {
            get
            {
                return CommandItemList.Count == 0;
            }
        }
        /// <summary>
        /// Count message items
        /// </summary>
        public Int32 Count
        {
            get
            {
                return CommandItemList.Count;
            }
        }
        /// <summary>
        /// отчистка от сообщений
        /// </summary>
        public void Clear() 
        {
            // A new list replaces the old one, so the queue is always non-null after construction.
            CommandItemList = new List<ProgressMeterCommandStackItem>();
            Completed = false;
        }
        /// <summary>
        /// добавление сообщения
        /// </summary>
        /// <param name="commanditem"></param>
        public void StoreCommand(ProgressMeterCommandStackItem commanditem)
        {
            CommandItemList.Add(commanditem);
            // Completed stays set until Clear, even after the Complete item has been retrieved.
            if( commanditem.Command == ProgressMeterCommand.Complete)
                Completed = true;
        }
        /// <summary>
        /// выборка сообщения
        /// </summary>
        /// <returns>сообщение</returns>
        public ProgressMeterCommandStackItem RetrieveCommand( )
        {
            // Despite the name, items are taken first-in first-out; the result is null when the
            // queue is empty.
            ProgressMeterCommandStackItem commanditem = null;
            if (CommandItemList.Count > 0) 
            { 
                commanditem = CommandItemList[0];
                CommandItemList.RemoveAt(0);
            }
            return commanditem;
        }
    }
}
