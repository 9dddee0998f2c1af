/*
 * Customises list filtering for examination views, using the dynamic modules loaded by the Windows
 * Forms module. SetupFilters rebuilds the predefined filter list with one entry for each module
 * association attribute, plus an "AllModules" entry that ORs them together. OnActivated separately
 * limits the collection to rows that belong to those modules or are exactly the base examination
 * type. OnViewControlsCreated finds the filter editor in the toolbar. That editor then gets a red
 * border whenever a filter other than the one at index 0 is selected, so the user can see the list
 * is narrowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Controls;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Nostrum.XDynamicModule;
using TaldaNor.Module.DC;

namespace TaldaNor.Module.Win.Controllers
{
    public class CustomFilterController : FilterController
    {
        /// <summary>
        /// Repository item of the toolbar editor bound to SetFilterAction. It is found in
        /// OnViewControlsCreated and stays null when the template has no bar manager. In that case
        /// the border updates are skipped.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItem filterRepositoryItem;

        protected override void SetupFilters()
        {
            if ((this.View != null) && (this.View.ObjectTypeInfo.Type == typeof(IExamination)))
            {
                var filters = (this.View.Model as IModelListViewFilter).Filters;
                // Any filters already in the model for this view are dropped, so only the module
                // filters are shown.
                filters.ClearNodes();
                List<CriteriaOperator> filterCriterias = new List<CriteriaOperator>();
                IModelListViewFilterItem modelFilter = null;

                foreach (IDynamicModule module in WindowsFormsModule.dynamicModuleManager.EnumModules())
                {
                    // Each loaded module's assembly may carry several association attributes, and
                    // each one becomes its own filter entry.
                    IEnumerable<ModuleAssociationAttribute> modules = module.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).OfType<ModuleAssociationAttribute>();
                    foreach (var mod in modules)
                    {
                        // The module's OID is bound as a parameter. For example, an OID of 5 gives
                        // a filter matching examinations whose soft type id equals 5.
                        CriteriaOperator filterCriteria = CriteriaOperator.Parse("[ExaminationSoftType.ExaminationSoftTypeId] = ?", mod.OID);
                        modelFilter = filters.AddNode<IModelListViewFilterItem>(mod.Association);
                        modelFilter.Criteria = filterCriteria.ToString();
                        String moduleName = mod.FriendlyName;
                        if (String.IsNullOrEmpty(moduleName))
                        {
                            // If the attribute has no friendly name, the association string is
                            // shown as the caption instead.
                            moduleName = mod.Association;
                        }
                        modelFilter.Caption = moduleName;
                        modelFilter.Description = "";
                        // Inside the loop the last module added becomes current. The AllModules
                        // block below overrides this whenever at least one filter was created.
                        filters.CurrentFilter = modelFilter;
                        filterCriterias.Add(filterCriteria);
                    }
                }
                // When no module contributes an attribute, no AllModules entry is added and the
                // filter list is left empty.
                if (filterCriterias.Count > 0)
                {
                    modelFilter = filters.AddNode<IModelListViewFilterItem>("AllModules");
                    // For modules with OIDs 1 and 2, this gives "(id = 1) Or (id = 2)", so every
                    // module's examinations are shown together.
                    CriteriaOperator filterCriteria = CriteriaOperator.Or(filterCriterias);
                    modelFilter.Criteria = filterCriteria.ToString();
                    modelFilter.Caption = CaptionHelper.GetLocalizedText("Enums", "AllModules");
                    modelFilter.Description = "";
                    // Index 0 puts AllModules first, and UpdateFilterControl treats index 0 as the
                    // unfiltered state that gets no red border.
                    modelFilter.Index = 0;
                    filters.CurrentFilter = modelFilter;
                }
            }
            // The base setup runs after the model nodes are rebuilt, so it works from the new
            // filter list.
            base.SetupFilters();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if ((this.View != null) && (this.View.ObjectTypeInfo.Type == typeof(IExamination)))
            {
                List<CriteriaOperator> list1 = new List<CriteriaOperator>();
                foreach (IDynamicModule module in WindowsFormsModule.dynamicModuleManager.EnumModules())
                {
                    IEnumerable<ModuleAssociationAttribute> modules = module.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).OfType<ModuleAssociationAttribute>();
                    foreach (var mod in modules)
                    {
                        list1.Add(CriteriaOperator.Parse("[ExaminationSoftType.ExaminationSoftTypeId] = ?", mod.OID));
                    }
                }
                // Rows whose object type is exactly the base examination type are also kept, even
                // though they match no module id.
                list1.Add(CriteriaOperator.Parse("IsExactType(This,?)", typeof(IExamination).FullName));
                // This criterion is added alongside the selected filter's criteria, so every
                // filter is further limited to known modules.
                this.View.CollectionSource.Criteria.Add("", CriteriaOperator.Or(list1));
            }
        }

        protected override string GetToolTip()
        {
            // For examination and patient views, the tooltip is the selected filter's description.
            // Module filters set their description to an empty string.
            if ((this.View.ObjectTypeInfo.Type == typeof(IExamination)) || (this.View.ObjectTypeInfo.Type == typeof(IPatient)))
            {
                if ((this.SetFilterAction.SelectedItem != null))
                {
                    IModelListViewFilterItem modelListViewFilterItem = this.SetFilterAction.SelectedItem.Model as IModelListViewFilterItem;
                    if (modelListViewFilterItem != null)
                    {
                        return modelListViewFilterItem.Description;
                    }
                }
            }
            return base.GetToolTip();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            IBarManagerHolder barManagerHolder = this.Frame.Template as IBarManagerHolder;
            if ((barManagerHolder == null) || (barManagerHolder.BarManager == null))
            {
                return;
            }
            foreach (DevExpress.XtraBars.BarItem item in barManagerHolder.BarManager.Items)
            {
                DevExpress.XtraBars.BarEditItem barEditItem = item as DevExpress.XtraBars.BarEditItem;
                // The filter editor is recognised by its Tag pointing at SetFilterAction. If
                // several items match, the last one found is kept.
                if ((barEditItem != null) && (barEditItem.Tag == this.SetFilterAction))
                {
                    filterRepositoryItem = barEditItem.Edit;
                }
            }
            UpdateFilterControl();
        }

        protected override void ApplyFilter(string criteriaName, string criteriaText)
        {
            base.ApplyFilter(criteriaName, criteriaText);
            // The border is refreshed after each filter change, so that it matches the new
            // selection.
            UpdateFilterControl();
        }

        private void UpdateFilterControl()
        {
            if (filterRepositoryItem == null)
            {
                return;
            }
            ChoiceActionItem selectedItem = this.SetFilterAction.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }
            IModelListViewFilterItem filter = (IModelListViewFilterItem)selectedItem.Model;
            int? index = filter.Index;
            // A filter with no index counts as not the first one, so it also gets the red border.
            if (index.HasValue && (index.Value == 0))
            {
                filterRepositoryItem.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
                filterRepositoryItem.Appearance.BorderColor = Color.Empty;
            }
            else
            {
                filterRepositoryItem.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
                filterRepositoryItem.Appearance.BorderColor = Color.Red;
            }
        }
    }
}
