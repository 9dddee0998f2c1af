/*
 * Offers a language picker in the main window and rebuilds the UI in the chosen culture. The
 * constructor fills a single-choice action whose items use a culture code as both id and data.
 * Activation selects the item matching the model's current aspect and subscribes the execute
 * handler; deactivation unsubscribes it. Picking an item stores the culture in the application
 * model and in the saved user settings, sets ApplicationExitController.ForceClose, closes all
 * windows and, only if that succeeds, applies the language and reopens the startup window.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Win;

using TaldaNor.Configuration;

namespace TaldaNor.Module.Win.Controllers {
    public class ChangeLanguageController : WindowController
    {
        public const string ChooseLanguageActionId = "ChooseLanguage";
        /// <summary>
        /// Each item id is a culture code, which later reaches PreferredLanguage and SetLanguage.
        /// </summary>
        public const string RussianItemId = "ru";
        public const string DefaultItemId = "en";
        public const string PolishItemId = "pl";
        public const string FrenchItemId = "fr";
        public const string JapanItemId = "ja";
        public const string BulgarianItemId = "bg";
        public const string GermanItemId = "de";
        public const string UkrainianItemId = "uk";
        public const string PortugueseItemId = "pt";
        public const string SpanishItemId = "es";
        public const string RussianItemCaption = "Русский (ru)";
        public const string DefaultItemCaption = "English (en)";
        public const string PolishItemCaption = "Polski (pl)";
        public const string FrenchItemCaption = "Français (fr)";
        public const string JapanItemCaption = "日本国 (jp)";
        public const string BulgarianItemCaption = "Български (bg)";
        public const string GermanItemCaption = "Deutsch (de)";
        public const string UkrainianItemCaption = "Українська (uk)";
        public const string PortugueseItemCaption = "Português (pt)";
        public const string SpanishItemCaption = "Español (es)";

        private SingleChoiceAction ChooseLanguageAction;
        /// <summary>
        /// Set in the execute handler and used for SetLanguage once the windows have been closed.
        /// </summary>
        private XafApplication ThisApplication;

        public ChangeLanguageController() {
            // Limited to the main window, so the picker is not added to every child window.
            TargetWindowType = WindowType.Main;
            ChooseLanguageAction = new SingleChoiceAction(this, ChooseLanguageActionId, PredefinedCategory.View);
            ChooseLanguageAction.Category = "Appearance";
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(RussianItemId, RussianItemCaption, RussianItemId));
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(DefaultItemId, DefaultItemCaption, DefaultItemId));
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(PolishItemId, PolishItemCaption, PolishItemId));
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(FrenchItemId, FrenchItemCaption, FrenchItemId));
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(JapanItemId, JapanItemCaption, JapanItemId));
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(BulgarianItemId, BulgarianItemCaption, BulgarianItemId));
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(GermanItemId, GermanItemCaption, GermanItemId));
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(UkrainianItemId, UkrainianItemCaption, UkrainianItemId));
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(PortugueseItemId, PortugueseItemCaption, PortugueseItemId));
            ChooseLanguageAction.Items.Add(new ChoiceActionItem(SpanishItemId, SpanishItemCaption, SpanishItemId));
            // Index 0 is the Russian item; OnActivated overrides it when the current aspect
            // matches an item.
            ChooseLanguageAction.SelectedIndex = 0;
        }

        protected override void OnActivated() {
            base.OnActivated();
            string aspect = Application.Model.CurrentAspect;
            // An empty aspect is treated as English, so "" maps to the "en" item and selects index
            // 1.
            if (aspect == "") {
                aspect = DefaultItemId;
            }
            // Items are found by id; an aspect with no item, such as "it", leaves the selection
            // unchanged.
            ChoiceActionItem item = ChooseLanguageAction.Items.Find(aspect, ChoiceActionItemFindType.Recursive, ChoiceActionItemFindTarget.Leaf);
            if (item != null) {
                ChooseLanguageAction.SelectedIndex = ChooseLanguageAction.Items.IndexOf(item);
            }
            // Paired with the removal in OnDeactivated, so the handler is attached once per
            // activation.
            ChooseLanguageAction.Execute += new SingleChoiceActionExecuteEventHandler(ChooseLanguage_Execute);
        }

        private void ChooseLanguage_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            // Data holds the culture code string given in the constructor.
            string culture = e.SelectedChoiceActionItem.Data as string;
            Application.Model.PreferredLanguage = culture;
            TaldaNor.Configuration.Config.Data.UserSettings.Culture = culture;
            // Saving the settings lets the chosen culture survive a restart.
            TaldaNor.Configuration.Config.Data.Save();
            ApplicationExitController.ForceClose = true;
            ThisApplication = Application;
            WinShowViewStrategyBase activeStrategy = ((WinApplication)(Application)).ShowViewStrategy;
            // If CloseAllWindows returns false, the language is not applied and no startup window
            // is shown, although the culture is already saved.
            if (activeStrategy.CloseAllWindows())
            {
                ThisApplication.SetLanguage(TaldaNor.Configuration.Config.Data.UserSettings.Culture);
                activeStrategy.ShowStartupWindow();
            }
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
            // A new delegate over the same target and method compares equal, so this removes the
            // handler added in OnActivated.
            ChooseLanguageAction.Execute -= new SingleChoiceActionExecuteEventHandler(ChooseLanguage_Execute);
        }
    }
}
