// Stand-in for XAF's window caption and status controller, the view-shown events and the client permission requests the program names.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.ExpressApp
{
    public class ViewShownEventArgs : EventArgs
    {
        public ViewShownEventArgs(Frame targetFrame, Frame sourceFrame) { TargetFrame = targetFrame; SourceFrame = sourceFrame; }
        public Frame TargetFrame { get; private set; }
        public Frame SourceFrame { get; private set; }
    }

    public class DashboardViewCreatedEventArgs : EventArgs
    {
        public DashboardViewCreatedEventArgs(DashboardView view) { View = view; }
        public DashboardView View { get; private set; }
    }
}

namespace DevExpress.ExpressApp.SystemModule
{
    public class WindowCaption
    {
        public string FirstPart { get; set; }
        public string SecondPart { get; set; }
        public string Separator { get; set; } = " - ";
        public string Text { get { return string.IsNullOrEmpty(SecondPart) ? FirstPart : string.IsNullOrEmpty(FirstPart) ? SecondPart : FirstPart + Separator + SecondPart; } }
    }

    public class CustomizeWindowCaptionEventArgs : EventArgs
    {
        public CustomizeWindowCaptionEventArgs(WindowCaption windowCaption) { WindowCaption = windowCaption; }
        public WindowCaption WindowCaption { get; private set; }
    }

    public class CustomizeWindowStatusMessagesEventArgs : EventArgs
    {
        public CustomizeWindowStatusMessagesEventArgs(List<string> statusMessages) { StatusMessages = statusMessages; }
        public List<string> StatusMessages { get; private set; }
    }

    /// <summary>Puts the window's caption (the view's caption after the application's title, as its handlers leave it) on the window's form.</summary>
    public class WindowTemplateController : WindowController
    {
        public event EventHandler<CustomizeWindowCaptionEventArgs> CustomizeWindowCaption;
        public event EventHandler<CustomizeWindowStatusMessagesEventArgs> CustomizeWindowStatusMessages;
        public List<string> StatusMessages { get; } = new List<string>();

        public void UpdateWindowCaption()
        {
            Form form = Frame == null ? null : Frame.Template as Form;
            WindowCaption caption = new WindowCaption { FirstPart = Frame == null || Frame.View == null ? null : Frame.View.Caption ?? Frame.View.Id, SecondPart = Application == null ? null : Application.Title };
            if (CustomizeWindowCaption != null) CustomizeWindowCaption(this, new CustomizeWindowCaptionEventArgs(caption));
            if (form != null) form.Text = caption.Text;
            StatusMessages.Clear();
            if (CustomizeWindowStatusMessages != null) CustomizeWindowStatusMessages(this, new CustomizeWindowStatusMessagesEventArgs(StatusMessages));
        }
    }
}

namespace DevExpress.ExpressApp.Security
{
    public static class SecurityOperations
    {
        public const string Read = "Read", Write = "Write", Create = "Create", Delete = "Delete", Navigate = "Navigate";
    }

    /// <summary>A request for an operation on a type (and object and member) that SecuritySystem.IsGranted answers.</summary>
    public class ClientPermissionRequest
    {
        public ClientPermissionRequest(Type objectType, object targetObject, string memberName, string operation) { ObjectType = objectType; TargetObject = targetObject; MemberName = memberName; Operation = operation; }
        public Type ObjectType { get; private set; }
        public object TargetObject { get; private set; }
        public string MemberName { get; private set; }
        public string Operation { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Model
{
    /// <summary>Writes the application model, as far as this stand-in keeps one: its title.</summary>
    public class ModelXmlWriter
    {
        /// <summary>
        /// The layer and encoding arguments are ignored, and the file gets only an Application
        /// element with the title. XAF's writer saves the model's differences for the given layer
        /// in the given encoding.
        /// </summary>
        public void WriteToFile(IModelApplication model, int layer, string fileName, System.Text.Encoding encoding)
        {
            new System.Xml.Linq.XElement("Application", new System.Xml.Linq.XAttribute("Title", model == null ? "" : model.Title ?? "")).Save(fileName);
        }
    }
}
