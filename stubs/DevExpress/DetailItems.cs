// Stand-in for the XAF WinForms detail view items the model lists by id: a text editor of a property path and a button (control detail item), as plain WinForms controls.
using System;
using System.Windows.Forms;

namespace DevExpress.ExpressApp.Win.Editors
{
    /// <summary>Shows the value at its property path of the view's current object.</summary>
    public class StringPropertyEditor : DevExpress.ExpressApp.Editors.PropertyEditor
    {
        readonly string propertyPath;
        public StringPropertyEditor(Type objectType, string id, string propertyPath) : base(objectType, new ModelItem(id)) { this.propertyPath = propertyPath; }
        public void CreateControl()
        {
            Control = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Height = 60 };
            ReadValue();
            OnControlCreated();
        }
        /// <summary>The current object's value again.</summary>
        public void ReadValue()
        {
            TextBox box = Control as TextBox;
            object current = View == null ? null : View.CurrentObject;
            if (box != null) box.Text = Convert.ToString(current == null ? null : DevExpress.Xpo.ObjectValue.Get(current, propertyPath));
        }
    }

    class ModelItem : DevExpress.ExpressApp.Model.IModelMemberViewItem
    {
        public ModelItem(string id) { Id = id; }
        public string Id { get; private set; }
    }

    /// <summary>A control of the type the model names (a DevExpress editor by its full name), else a button with the item's caption.</summary>
    public class ControlDetailItem : DevExpress.ExpressApp.Editors.ViewItem
    {
        readonly string controlTypeName;
        public ControlDetailItem(Type objectType, string id, string caption, string controlTypeName) : base(objectType, id) { Caption = caption; this.controlTypeName = controlTypeName; }
        public void CreateControl()
        {
            Type type = controlTypeName == null ? null : typeof(ControlDetailItem).Assembly.GetType(controlTypeName);
            Control = type == null ? new Button { Text = Caption ?? Id, AutoSize = true } : (Control)Activator.CreateInstance(type);
            ((Control)Control).Width = 300;
            OnControlCreated();
        }
    }
}
