// Stand-in for XAF's built-in filter, skin, about and model editor controllers, its view shortcuts and the application's language: plain actions over the application model.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.LookAndFeel;
using DevExpress.Persistent.Base;
using DevExpress.Skins;

namespace DevExpress.ExpressApp.Actions
{
    public enum ChoiceActionItemFindType { NonRecursive, Recursive }
    public enum ChoiceActionItemFindTarget { Any, Leaf, Group }
}

namespace DevExpress.ExpressApp
{
    /// <summary>A view by its id, and the key of the object it shows (empty for none).</summary>
    public class ViewShortcut
    {
        public ViewShortcut(string viewId, string objectKey) { ViewId = viewId; ObjectKey = objectKey; }
        public string ViewId { get; private set; }
        public string ObjectKey { get; private set; }
    }

    public abstract partial class XafApplication
    {
        public void SetLanguage(string languageName) { SetLanguageCore(languageName); }
        /// <summary>The interface's culture and the model's aspect become the language's.</summary>
        protected virtual void SetLanguageCore(string languageName)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(languageName);
            ModelApplicationBase model = Model as ModelApplicationBase;
            if (model != null) model.CurrentAspectProvider = new CurrentAspectProvider(languageName);
        }

        /// <summary>The dashboard the shortcut names.</summary>
        public View ProcessShortcut(ViewShortcut shortcut)
        {
            return ((DevExpress.ExpressApp.Win.WinApplication)this).CreateDashboardView(CreateObjectSpace(), shortcut.ViewId, true);
        }
    }
}

namespace DevExpress.ExpressApp.SystemModule
{
    /// <summary>The list view's filters of the model as the items of one action; the chosen one's criteria narrow the list.</summary>
    public class FilterController : ViewController<ListView>
    {
        public FilterController()
        {
            SetFilterAction = new SingleChoiceAction(this, "SetFilter", PredefinedCategory.Filters);
            SetFilterAction.Execute += (s, e) => ApplyFilter(e.SelectedChoiceActionItem.Id, ((IModelListViewFilterItem)e.SelectedChoiceActionItem.Model).Criteria);
        }
        public SingleChoiceAction SetFilterAction { get; private set; }

        protected override void OnActivated()
        {
            base.OnActivated();
            SetupFilters();
        }

        /// <summary>One item a filter, by index; the model's current filter is applied.</summary>
        protected virtual void SetupFilters()
        {
            SetFilterAction.Items.Clear();
            IModelListViewFilters filters = ((IModelListViewFilter)View.Model).Filters;
            foreach (IModelListViewFilterItem filter in filters.OrderBy(f => f.Index ?? int.MaxValue))
                SetFilterAction.Items.Add(new ChoiceActionItem(filter.Id, filter.Caption, filter.Criteria) { Model = filter });
            SetFilterAction.Active["HasFilters"] = SetFilterAction.Items.Count > 0;
            ChoiceActionItem current = filters.CurrentFilter == null ? null : SetFilterAction.Items.FindItemByID(filters.CurrentFilter.Id);
            if (current != null)
            {
                SetFilterAction.SelectedItem = current;
                ApplyFilter(current.Id, filters.CurrentFilter.Criteria);
            }
        }

        protected virtual void ApplyFilter(string criteriaName, string criteriaText)
        {
            View.CollectionSource.Criteria[SetFilterAction.Id] = CriteriaOperator.Parse(criteriaText);
            SetFilterAction.ToolTip = GetToolTip();
            View.CollectionSource.Reload();
        }

        protected virtual string GetToolTip() { return SetFilterAction.SelectedItem == null ? null : SetFilterAction.SelectedItem.Caption; }
    }
}

namespace DevExpress.ExpressApp.Win.SystemModule
{
    /// <summary>The main window's skins, in one group; the chosen skin becomes the look and feel's and the model's.</summary>
    public class ChooseSkinController : WindowController
    {
        public ChooseSkinController()
        {
            TargetWindowType = WindowType.Main;
            ChooseSkinAction = new SingleChoiceAction(this, "ChooseSkin", PredefinedCategory.Appearance);
            ChoiceActionItem group = new ChoiceActionItem("Skins", "Skins", null);
            foreach (string skin in SkinCollectionHelper.Skins) group.Items.Add(new ChoiceActionItem(skin, skin, skin));
            ChooseSkinAction.Items.Add(group);
            ChooseSkinAction.Execute += (s, e) =>
            {
                string skin = (string)e.SelectedChoiceActionItem.Data;
                UserLookAndFeel.Default.SetSkinStyle(skin);
                ((IModelApplicationOptionsSkin)Application.Model.Options).Skin = skin;
            };
        }
        public SingleChoiceAction ChooseSkinAction { get; private set; }
    }

    /// <summary>The object the about window shows (its facts are the view's own items).</summary>
    public class AboutInfo { }

    public class AboutInfoController : WindowController
    {
        public AboutInfoController()
        {
            TargetWindowType = WindowType.Main;
            AboutInfoAction = new PopupWindowShowAction(this, "About", "About");
            AboutInfoAction.CustomizePopupWindowParams += (s, e) => OnAboutInfoCustomizePopupWindowParams(s, e);
        }
        public PopupWindowShowAction AboutInfoAction { get; private set; }
        protected virtual void OnAboutInfoCustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            e.View = Application.CreateDetailView(Application.CreateObjectSpace(), "AboutInfo_DetailView", true, new AboutInfo());
        }
    }

    /// <summary>The model editor's controller (the editor itself is not stood in for).</summary>
    public class EditModelController : WindowController { }
}

namespace DevExpress.Skins
{
    /// <summary>The skins the look and feel offers: its standard ones, then the bonus ones.</summary>
    public static class SkinCollectionHelper
    {
        static readonly string[] standard = { "DevExpress Style", "DevExpress Dark Style", "Seven Classic", "Office 2010 Black", "Office 2010 Blue", "Office 2010 Silver", "Office 2013", "VS2010" };
        static readonly string[] bonus = { "Black", "Blue", "Seven", "Office 2007 Black", "Office 2007 Blue", "Office 2007 Green", "Office 2007 Pink", "Office 2007 Silver" };
        public static string[] Skins { get { return standard.Concat(bonus).ToArray(); } }
        public static bool IsStandardSkins(string skinName) { return standard.Contains(skinName); }
    }
}
