/*
 * Extends the stock skin chooser so that, on each activation, the "Skins" group is flattened. Each
 * standard skin in the group is copied to the top level of the choice list, and the group is then
 * removed, taking any non-standard skins with it. Afterwards, if the action is enabled and active,
 * the skin named in the application model is run again through the action so that the selection
 * matches it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Skins;

namespace TaldaNor.Module.Win.Controllers
{
    public class CustomSkinController : ChooseSkinController
    {
        private IContainer components;

        public CustomSkinController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        private readonly string[] standartSkins = new string[]
                                                      {
                                                          "DevExpress Style",
                                                          "DevExpress Dark Style",
                                                          "Seven Classic",
                                                          "Office 2010 Black",
                                                          "Office 2010 Blue",
                                                          "Office 2010 Silver",
                                                          "Office 2013",
                                                          "VS2010",
                                                      };

        private readonly string[] bonusSkins = new string[]
                                                   {
                                                       "Black",
                                                       "Blue",
                                                       "Seven",
                                                       "Office 2007 Black",
                                                       "Office 2007 Blue",
                                                       "Office 2007 Green",
                                                       "Office 2007 Pink",
                                                       "Office 2007 Silver",
                                                   };

        protected override void OnActivated()
        {
            base.OnActivated();
            // The base OnActivated fills ChooseSkinAction.Items first, so the "Skins" group exists
            // by the time it is reshaped here.
            ReFillSkins();
        }

        /// <summary>
        /// Example: a "Skins" group holding one standard skin and one non-standard skin ends as a
        /// single top-level item for the standard skin. The non-standard entry goes away with the
        /// removed group.
        /// </summary>
        private void ReFillSkins()
        {
            var gr = ChooseSkinAction.Items.FindItemByID("Skins");
            if (gr != null)
            {
                // New items go into ChooseSkinAction.Items, not into gr.Items, so the collection
                // being enumerated is not changed during the loop.
                foreach (ChoiceActionItem item in gr.Items)
                {
                    if (SkinCollectionHelper.IsStandardSkins(item.Id))
                    {
                        // Only Id, Caption, ImageName and Data are carried over. Any other
                        // settings on the original item are lost with the group.
                        ChoiceActionItem newItem = new ChoiceActionItem()
                                                       {
                                                           Id = item.Id,
                                                           Caption = item.Caption,
                                                           ImageName = item.ImageName,
                                                           Data = item.Data
                                                       };
                        ChooseSkinAction.Items.Add(newItem);
                    }
                }
                // The group is removed only after the loop, which keeps gr.Items intact while it
                // is enumerated.
                ChooseSkinAction.Items.Remove(gr);
            }

            if (ChooseSkinAction.Enabled.ResultValue && ChooseSkinAction.Active.ResultValue)
            {
                // The model's Skin value is used as the item id. If that skin was a non-standard
                // one removed with the group, no item matches and nothing is run.
                var modelSkin = (IModelApplicationOptionsSkin)Application.Model.Options;
                var modelSkinAction = ChooseSkinAction.Items.FindItemByID(modelSkin.Skin);
                if (modelSkinAction != null)
                    ChooseSkinAction.DoExecute(modelSkinAction);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
