/*
 * Checks the main window's own features against a fresh RecordsProgram for each test: language,
 * skin, about box, detail-view actions, navigation, settings and the examinations filter. Each
 * test calls StartTests.FirstStart with a callback that gets the main window. Handlers for the
 * windows an action will open are queued with OnWindow before that action runs; they record what
 * they see into locals and close or accept the window. The assertions run after FirstStart
 * returns. Navigation and Listed are internal so that ReportsTests can reuse them to open a type's
 * list and read the objects it shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ListView = DevExpress.ExpressApp.ListView;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.LookAndFeel;
using TaldaNor.Configuration;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.Controllers;
using TaldaNor.Module.DC;
using TaldaNor.Module.Win;
using TaldaNor.Module.Win.Controllers;
using TaldaNor.Module.Win.Templates;
using Xunit;

namespace Program.Tests.RecordsWin
{
    /// <summary>The main window's own jobs: language, skin, about box, its navigation actions and the examinations' filter.</summary>
    [Collection("Records")]
    public class MainWindowTests
    {
        /// <summary>
        /// Finds the navigation action whose target type is the given type. Single throws if the
        /// main menu has no action for the type or more than one.
        /// </summary>
        internal static SimpleAction Navigation(MainFormTemplate main, Type type)
        {
            return main.Frame.GetController<MainMenuToolBarCustomizeWindowController>().Actions.OfType<SimpleAction>().Single(a => a.TargetObjectType == type);
        }

        /// <summary>A new language is saved, applied, and the main window opens again with it chosen, also at the next start.</summary>
        [Fact]
        public void ChosenLanguageIsSavedAndTheMainWindowReopensInIt()
        {
            // Changing the language changes this thread's UI culture, so the culture is saved here
            // and put back both before the restart and in the finally block.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                using (RecordsProgram program = new RecordsProgram())
                {
                    string before = null, after = null, saved = null;
                    StartTests.FirstStart(program, main =>
                    {
                        SingleChoiceAction action = (SingleChoiceAction)main.Frame.GetController<ChangeLanguageController>().Actions[ChangeLanguageController.ChooseLanguageActionId];
                        // Read before the change: a first start is expected to pick English.
                        before = action.SelectedItem.Id;
                        // Choosing a language closes the main window and opens it again, so this
                        // handler catches the reopened window. It must be queued before DoExecute.
                        program.OnWindow<MainFormTemplate>(f =>
                        {
                            after = ((SingleChoiceAction)f.Frame.GetController<ChangeLanguageController>().Actions[ChangeLanguageController.ChooseLanguageActionId]).SelectedItem.Id;
                            // Read while the program is still running, showing the choice was
                            // saved to the configuration and not only applied.
                            saved = Config.Data.UserSettings.Culture;
                            // Closing the reopened main window ends the run and lets FirstStart
                            // return.
                            f.Close();
                        });
                        action.DoExecute(action.Items.FindItemByID("de"));
                    });
                    Assert.Equal("en", before);
                    Assert.Equal("de", after);
                    Assert.Equal("de", saved);

                    // The first run's application is disposed so that Start can build a new one
                    // inside the same RecordsProgram and configuration folder.
                    program.Application.Dispose();
                    // With the thread's culture reset, a German window after the restart can only
                    // come from the saved setting.
                    Thread.CurrentThread.CurrentUICulture = culture;
                    string restarted = null;
                    // Accepts the popup that the restart shows before its main window.
                    program.OnWindow<CustomPopupForm>(f => f.Accept());
                    program.OnWindow<MainFormTemplate>(f =>
                    {
                        restarted = ((SingleChoiceAction)f.Frame.GetController<ChangeLanguageController>().Actions[ChangeLanguageController.ChooseLanguageActionId]).SelectedItem.Id;
                        f.Close();
                    });
                    program.Start();
                    Assert.Equal("de", restarted);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                // Resets this static flag so that later tests in the process do not inherit its
                // value.
                TaldaNor.Module.Win.ApplicationExitController.ForceClose = false;
            }
        }

        /// <summary>Only the standard skins are offered, at the top level; the one chosen is the application's.</summary>
        [Fact]
        public void OnlyStandardSkinsAreOfferedAndTheChosenOneIsApplied()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<string> skins = null;
                StartTests.FirstStart(program, main =>
                {
                    SingleChoiceAction action = main.Frame.GetController<CustomSkinController>().ChooseSkinAction;
                    // Item ids are read before the choice, because the assertions check what was
                    // offered.
                    skins = action.Items.Select(i => i.Id).ToList();
                    action.DoExecute(action.Items.FindItemByID("Office 2013"));
                });
                Assert.Contains("Office 2013", skins);
                // The absence of a "Skins" item shows that the skins are listed at the top level,
                // not grouped under a parent item.
                Assert.DoesNotContain("Skins", skins);
                Assert.DoesNotContain("Office 2007 Pink", skins);
                // The look-and-feel default shows the skin is applied now; the model option below
                // shows it is stored.
                Assert.Equal("Office 2013", UserLookAndFeel.Default.SkinName);
                Assert.Equal("Office 2013", ((IModelApplicationOptionsSkin)program.Application.Model.Options).Skin);
            }
        }

        /// <summary>The about window opens sizeable with the program's version, its modules and the database file.</summary>
        [Fact]
        public void AboutWindowShowsVersionModulesAndDatabase()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                string text = null;
                List<string> summary = null;
                // Starts as None so that Sizable can come only from the about window itself.
                FormBorderStyle border = FormBorderStyle.None;
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<CustomPopupForm>(f =>
                    {
                        DetailView view = (DetailView)f.Frame.View;
                        text = ((DevExpress.XtraEditors.LabelControl)view.FindItem("AboutText").Control).Text;
                        // The summary list box is bound through a BindingSource whose items are
                        // plain strings.
                        summary = ((BindingSource)((DevExpress.XtraEditors.ListBoxControl)view.FindItem("SummaryInfo").Control).DataSource).Cast<string>().ToList();
                        border = f.FormBorderStyle;
                        f.Close();
                    });
                    PopupWindowShowAction about = main.Frame.GetController<CustomAboutInfoController>().AboutInfoAction;
                    // The popup is built directly from the about action and shown modally, so the
                    // handler above gets it; the using block disposes it once ShowDialog returns.
                    using (WinWindow window = new PopupWindowShowActionHelper(about).CreatePopupWindow(false)) window.ShowDialog();
                });
                Assert.Equal(TaldaNor.CommonData.Tools.TaldaNorVersion.GetVersionString(), text);
                Assert.Contains("TaldaNor.Module.Win", summary);
                // DatabaseFile points to TaldaNor.mdb under the program's own Databases folder, so
                // the about box must name that exact path.
                Assert.Contains(program.DatabaseFile, summary);
                Assert.Equal(FormBorderStyle.Sizable, border);
            }
        }

        /// <summary>A detail view hides Save, Save and New and the all-contexts check; a new object's also hides Cancel and its print.</summary>
        [Fact]
        public void NewPatientWindowHidesSaveCancelAndPrint()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                Dictionary<string, bool> active = null;
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        DetailViewController detail = f.Frame.GetController<DetailViewController>();
                        // Each action's state is read under the detail-view customization key
                        // only, so other reasons that hide or show an action do not count. The
                        // result is keyed by action id.
                        active = new ActionBase[] { detail.SaveAction, detail.SaveAndNewAction, detail.CancelAction, detail.SaveAndCloseAction, f.Frame.GetController<CustomReportPreviewController>().ShowInReportAction }
                            .ToDictionary(a => a.Id, a => a.Active[DetailViewCustomizationController.DetailViewActiveKey]);
                        f.Close();
                    });
                    ((SimpleAction)WorkspaceTests.Item(main, "wsPatients").GetController<PatientViewController>().Actions[PatientViewController.ActionNewPatientId]).DoExecute();
                });
                // Of the five actions only SaveAndClose is active under that key; a single-element
                // sequence avoids depending on the dictionary's order.
                Assert.Equal(new[] { "SaveAndClose" }, active.Where(a => a.Value).Select(a => a.Key));
            }
        }

        /// <summary>A navigation action opens its type's list from the database in a modal window.</summary>
        [Fact]
        public void PatientsNavigationActionListsThePatients()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<object> listed = null;
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        // The list opens in a modal window of the detail-view template type, which
                        // is why that type is awaited.
                        listed = Listed((ListView)f.Frame.View);
                        f.Close();
                    });
                    Navigation(main, typeof(IPatient)).DoExecute();
                });
                // The database holds exactly one patient after a first start, as the filter test's
                // Single lookup also relies on.
                Assert.Single(listed.OfType<IPatient>());
            }
        }

        /// <summary>
        /// Returns the objects the list view's control currently shows, as a plain list;
        /// ReportsTests uses it as well.
        /// </summary>
        internal static List<object> Listed(ListView list) { return DevExpress.ExpressApp.Win.Templates.ViewControls.Objects(list).Cast<object>().ToList(); }

        /// <summary>The settings window stores its values in the configuration once accepted, and drops them when cancelled.</summary>
        [Fact]
        public void SettingsAreStoredOnlyWhenAccepted()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                // Starts true so that the assertion of false can pass only after the configuration
                // file has really been read.
                bool afterCancel = true;
                StartTests.FirstStart(program, main =>
                {
                    SimpleAction settings = Navigation(main, typeof(CommonAppSettings));
                    program.OnWindow<CustomPopupForm>(f =>
                    {
                        ((CommonAppSettings)f.Frame.View.CurrentObject).AddDaysDetalization = true;
                        // Closing without Accept is the cancel path, so nothing should be written.
                        f.Close();
                    });
                    settings.DoExecute();
                    // Loads the configuration afresh from its file rather than the in-memory copy,
                    // so only values actually written to disk count. AddDaysDetalization is stored
                    // as AgeFormatPars.AgeBeforeYearAndThreeMounth.
                    afterCancel = Config.Load(Config.ConfigFile).UserSettings.AgeFormatPars.AgeBeforeYearAndThreeMounth;
                    program.OnWindow<CustomPopupForm>(f =>
                    {
                        ((CommonAppSettings)f.Frame.View.CurrentObject).AddDaysDetalization = true;
                        // Accept is the path that writes the settings to the configuration file.
                        f.Accept();
                    });
                    settings.DoExecute();
                });
                Assert.False(afterCancel);
                Assert.True(Config.Load(Config.ConfigFile).UserSettings.AgeFormatPars.AgeBeforeYearAndThreeMounth);
            }
        }

        /// <summary>The examinations list offers all modules, then one filter a plug-in; one lists that plug-in's examinations alone.</summary>
        [Fact]
        public void ExaminationFilterOfAPluginListsItsExaminationsAlone()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<string> filters = null;
                List<object> listed = null;
                StartTests.FirstStart(program, main =>
                {
                    // A separate object space commits the examinations before the list opens, so
                    // the list reads them from the database.
                    using (IObjectSpace os = program.Application.CreateObjectSpace())
                    {
                        IPatient patient = os.GetObjects<IPatient>().Single();
                        // One examination is made for each soft type except "EEG Synapse", all for
                        // the single patient. Each remaining type, WinEEG included, then has
                        // exactly one examination.
                        foreach (ExaminationSoftType type in os.GetObjects<ExaminationSoftType>().Where(t => t.Name != "EEG Synapse"))
                        {
                            IExamination examination = os.CreateObject<IExamination>();
                            examination.Patient = patient;
                            examination.ExaminationSoftType = type;
                        }
                        os.CommitChanges();
                    }
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        SingleChoiceAction filter = f.Frame.GetController<CustomFilterController>().SetFilterAction;
                        // Captions are read before filtering, because the first item is checked to
                        // be the all-modules choice.
                        filters = filter.Items.Select(i => i.Caption).ToList();
                        filter.DoExecute(filter.Items.Single(i => i.Caption == "WinEEG"));
                        // The list is read after the filter is applied, so it holds only what the
                        // filter lets through.
                        listed = Listed((ListView)f.Frame.View);
                        f.Close();
                    });
                    Navigation(main, typeof(IExamination)).DoExecute();
                });
                Assert.Equal("AllModules", filters.First());
                // Single shows that the filter left one examination, and that it is the WinEEG
                // one.
                Assert.Equal("WinEEG", ((IExamination)listed.Single()).ExaminationSoftType.Name);
            }
        }
    }
}
