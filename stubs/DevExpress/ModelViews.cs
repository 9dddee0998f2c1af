// Stand-in for the DevExpress application model's views node: each view's caption, from the *.xafml files beside the program, else its type's caption.
using System.Linq;
using System.Xml.Linq;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Model
{
    public interface IModelView : IModelNode { string Caption { get; set; } string ImageName { get; set; } }

    public interface IModelViews : IModelNode { IModelView this[string id] { get; } }

    public class ModelViews : IModelViews
    {
        public string Id { get { return "Views"; } }
        public IModelView this[string id] { get { return new ModelView(id); } }

        class ModelView : IModelView
        {
            public ModelView(string id)
            {
                Id = id;
                Caption = DevExpress.ExpressApp.ApplicationModel.Views.Where(v => (string)v.Attribute("Id") == id).Select(v => (string)v.Attribute("Caption")).FirstOrDefault(c => c != null)
                    ?? CaptionHelper.GetClassCaption(id.Split('_')[0]);
                ImageName = DevExpress.ExpressApp.ApplicationModel.Views.Where(v => (string)v.Attribute("Id") == id).Select(v => (string)v.Attribute("ImageName")).FirstOrDefault(c => c != null);
            }
            public string Id { get; private set; }
            public string Caption { get; set; }
            public string ImageName { get; set; }
        }
    }
}

namespace DevExpress.ExpressApp.Model.Core
{
    /// <summary>The application's model as the stand-in reads it.</summary>
    public class ModelApplication : ModelApplicationBase { }
}
