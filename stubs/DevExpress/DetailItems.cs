// Stand-in for the XAF WinForms property editor of a text: the value at a property path of the view's object, as a plain WinForms text box.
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
}
