/*
 * Builds a fixed set of calibration scripts, each an ordered list of commands, and runs the chosen
 * one step by step against Program.DeviceController, reporting through the owning calibration
 * dialog. CreateDefaultScripts fills ScriptList through GetServiveItem, and AdoptScript sets
 * ActiveScript, falling back to the first list entry. Process walks the commands of ActiveScript:
 * CheckCommand validates each one against the controller's current input state, an optional
 * modeless message and a progress caption are shown, and the step then either sleeps (Idle) or is
 * passed to ParentDlg.Execute. Cancel raises a flag that Process reads between steps and inside
 * long Idle waits, and Reset clears the flags and the index before a new run. The active command
 * and index are exposed so the dialog can display them while Process blocks its calling thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Hardware;

namespace Ralvidor.EEG9.Dialogs
{
    class CalibrationScriptManager
    {
        /// <summary>
        /// The dialog that receives control refreshes, progress-meter commands and every non-Idle
        /// command for execution.
        /// </summary>
        CalibrationDlg ParentDlg;
        
        /// <summary>
        /// Is -1 until Reset sets 0 or Process stores the index of the step it has reached. After a
        /// run it still holds the last index reached, including a step that failed its check.
        /// </summary>
        int _ActiveScriptEntryIndex = -1;
        /// <summary>
        /// Process sets this to true at its start. In this class only Reset sets it back to false.
        /// </summary>
        bool _InProgress;
        /// <summary>
        /// Set by Cancel and cleared only by Reset. If it is left true, a following Process call
        /// runs its first step and then stops.
        /// </summary>
        bool _Cancelled;
        ScriptCommandID _ActiveCommandID;

        /// <summary>
        /// Stays null until CreateDefaultScripts runs. AdoptScript with no argument handles the
        /// null case.
        /// </summary>
        public List<CalibrationScript> ScriptList = null;
        /// <summary>
        /// These keys serve both as the ServiceID of the scripts and as the case labels in
        /// GetServiveItem. Only the master key is public.
        /// </summary>
        public const string Cal_MasterCalibration = "master";
        const string Cal_OffsetCalibration = "offset";
        const string Cal_GainCalibration = "gain";
        const string Cal_GainCalibrationAA = "gainaa";
        const string Cal_ITGainCalibration = "itgain";
        const string Cal_TestCalibration = "test";
        const string Cal_DebugCalibration = "debug";
        /// <summary>
        /// Milliseconds per slice of an Idle wait, and so roughly how long a cancel can take to be
        /// noticed. For example, a 1000 ms Idle is split into 5 sleeps of 200 ms.
        /// </summary>
        int TimeSplit = 200;

        public CalibrationScriptManager(CalibrationDlg ParentDlg)
        {
            this.ParentDlg = ParentDlg;
        }

        /// <summary>
        /// Each call replaces ScriptList with a new list in a fixed order: master, offset, gain,
        /// itgain, gainaa, debug, test. The master script is therefore ScriptList[0], which is what
        /// AdoptScript() selects by default.
        /// </summary>
        public void CreateDefaultScripts()
        {
            ScriptList = new List<CalibrationScript>();
            CalibrationScript cs = null;
            cs = GetServiveItem(Cal_MasterCalibration);
            ScriptList.Add(cs);
            cs = GetServiveItem(Cal_OffsetCalibration);
            ScriptList.Add(cs);
            cs = GetServiveItem(Cal_GainCalibration);
            ScriptList.Add(cs);
            cs = GetServiveItem(Cal_ITGainCalibration);
            ScriptList.Add(cs);
            cs = GetServiveItem(Cal_GainCalibrationAA);
            ScriptList.Add(cs);
            cs = GetServiveItem(Cal_DebugCalibration);
            ScriptList.Add(cs);
            cs = GetServiveItem(Cal_TestCalibration);
            ScriptList.Add(cs);
        }

        /// <summary>
        /// Name and ServiceID both start as the key, and a matching case then replaces Name with a
        /// display caption. A key with no case here, such as debug or test, yields a script with an
        /// empty CommandList. Process runs zero steps for it and returns OK.
        /// </summary>
        CalibrationScript GetServiveItem(string ServiceID)
        {
            CalibrationScript cs = new CalibrationScript();
            cs.Parameters.Name = ServiceID;
            cs.Parameters.ServiceID = ServiceID;
            cs.CommandList = new List<CalibrationScriptCommand>();

            switch (ServiceID)
            {
                case Cal_MasterCalibration:
                    {
                        cs.Parameters.Name = "Master";
                        // There are no captions or messages here. The script has one Idle step
                        // before StartInput, eight Idle steps while input runs, then StopInput and
                        // a final Idle.
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StartInput, 1));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StopInput, 1));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                    }
                    break;

                //Коррекция среднего значения
                case Cal_OffsetCalibration:
                    {
                        cs.Parameters.Name = "Калибровка смещения";
                        // The order matters for CheckCommand. OffsetCalibration_1 and StopInput
                        // need the device busy, so StartInput must come first. StartInput itself
                        // passes only when the device is idle or already running raw input without
                        // a test signal.
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, "", null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StartInput, 1, "Запускаем ввод данных"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, "Подготовка к калибровке", "|Сейчас будет произведена калибровка смещения|Замкните все электроды на землю...", 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.SelectAll, 1, "Выбираем все каналы", null));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.OffsetCalibration_1, 1, "Накапливаем статистику", null, 5000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Apply, 1, "Применяем", null));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 5000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StopInput, 1, "Останавливаем ввод"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Apply, 1, "Завершено"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                    }
                    break;

                //Калибровка ухиления
                case Cal_GainCalibration:
                    {
                        cs.Parameters.Name = "Калибровка усиления";
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, "", null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StartInput, 1, "Запускаем ввод данных"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, "Подготовка к калибровке", "|Сейчас будет произведена калибровка усиления|Подайте на все входы синусоидальный сигнал частотой 10Гц и амплидутой 1мВ.", 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.SelectAll, 1, "Выбираем все каналы", null));
                        // The checks here are the same as for the offset script. GainCalibration_1
                        // fails with InputModeWrong if the first device has its test signal on or
                        // the data type is Spectrogram.
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.GainCalibration_1, 1, "Накапливаем статистику", null, 5000, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Apply, 1, "Применяем", null));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 5000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StopInput, 1, "Останавливаем ввод"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Apply, 1, "Завершено"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                    }
                    break;

                    //Калибровка ухиления
                case Cal_GainCalibrationAA:
                    {
                        cs.Parameters.Name = "Калибровка усиления AA";
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, "", null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StartInput, 1, "Запускаем ввод данных"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, "Подготовка к калибровке", "|Сейчас будет произведена калибровка усиления AA|Подайте на вход A1 синусоидальный сигнал частотой 10Гц и амплидутой 1мВ.", 1000));
                        // The sequence is the same as the plain gain script. The differences are
                        // the prompt and the extra arguments passed with SelectAll.
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.SelectAll, 1, "Выбираем разностный канал", null, 0, 10));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.GainCalibration_1, 1, "Накапливаем статистику", null, 5000, 1000));

                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Apply, 1, "Применяем", null));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 5000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StopInput, 1, "Останавливаем ввод"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Apply, 1, "Завершено"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                    }
                    break;

                //Калибровка импеданса
                case Cal_ITGainCalibration:
                    {
                        cs.Parameters.Name = "Калибровка импеданса";
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, "", null, 1000));
                        // StartMockedInput passes when the controller is idle or running any type
                        // except Raw. ITCalibration_1 then requires a busy device whose data type
                        // is not Raw.
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StartMockedInput, 1, "Запускаем ввод данных"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, "Подготовка к калибровке", "|Сейчас будет произведена калибровка импеданса|Соедините все сигнальные входы со входом N через резистор 10кОм", 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.SelectAll, 1, "Выбираем разностный канал", null, 0, 10));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.ITCalibration_1, 1, "Накапливаем статистику", null, 5000, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Apply, 1, "Применяем", null));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 5000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.StopInput, 1, "Останавливаем ввод"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Apply, 1, "Завершено"));
                        cs.CommandList.Add(new CalibrationScriptCommand(ScriptCommandID.Idle, 1, null, null, 1000));
                    }
                    break;
            }
            // When no case matched, the script keeps its key as its name and has no commands.
            return cs;
        }

        public CalibrationScript ActiveScript { get; private set; }

        /// <summary>
        /// With no argument, ActiveScript becomes ScriptList[0], or null if the list is missing or
        /// empty. A script passed in is used as given, even if it is not in ScriptList. A null
        /// ActiveScript makes Process return NotAvailable.
        /// </summary>
        public void AdoptScript(CalibrationScript Script = null)
        {
            if (Script == null)
            {
                if ((ScriptList != null) && (ScriptList.Count > 0))
                    ActiveScript = ScriptList[0];
                else
                    ActiveScript = null;
            }
            else
            {
                ActiveScript = Script;
            }
        }
 

        public bool InProgress
        {
            get { return _InProgress; }
        }

        public bool Cancelled
        {
            get { return _Cancelled; }
        }

        /// <summary>
        /// Only raises the flag. Process sees it after the current step, or after the current 200
        /// ms slice of an Idle wait.
        /// </summary>
        public void Cancel()
        {
            _Cancelled = true;
        }


        public int ActiveScriptEntryIndex{ get { return _ActiveScriptEntryIndex; } }
        public ScriptCommandID ActiveCommandID { get { return _ActiveCommandID; } }

        /// <summary>
        /// Sets the index to 0, not back to -1. ActiveScript and the last active command ID are
        /// left unchanged.
        /// </summary>
        public void Reset()
        {
            _ActiveScriptEntryIndex = 0;
            _InProgress = false;
            _Cancelled = false;
        }


        /// <summary>
        /// Returns OK when the command is allowed in the controller's current state. Any command ID
        /// not listed falls through to ScriptError.Unckecked, which Process treats like any other
        /// failure and uses to stop the script.
        /// </summary>
        ScriptError CheckCommand(CalibrationScriptCommand cmd)
        {
            switch (cmd.CommandID)
            {
                case ScriptCommandID.Apply:
                case ScriptCommandID.Idle:
                    return ScriptError.OK;

                case ScriptCommandID.StartInput:
                case ScriptCommandID.StartTestInput:
                    // An idle device always passes. If input is already running as Raw, the step
                    // passes only when the first device's TestSignal flag matches the kind of
                    // start requested. For example, Raw with TestSignal true accepts
                    // StartTestInput and rejects StartInput. Any other running data type is
                    // rejected.
                    if (Program.DeviceController.IsIdle)
                        return ScriptError.OK;

                    if (Program.DeviceController.OverallDataType == InputDataType.Raw)
                    {
                        bool IsTest = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.Resource.TestSignal;
                        if (IsTest == (cmd.CommandID == ScriptCommandID.StartTestInput))
                            return ScriptError.OK;
                        else
                            return ScriptError.InputModeInvalid;
                    }

                    return ScriptError.InputModeInvalid;

                // This is the reverse of the rule for plain starts once input is running. Raw is
                // rejected and any other data type is accepted.
                case ScriptCommandID.StartMockedInput:
                    if (Program.DeviceController.IsIdle)
                        return ScriptError.OK;

                    if (Program.DeviceController.OverallDataType == InputDataType.Raw)
                        return ScriptError.InputModeInvalid;

                    return ScriptError.OK;

                case ScriptCommandID.OffsetCalibration_1:
                case ScriptCommandID.GainCalibration_1:
                    {
                        // Three conditions are required: the device is busy, the data type is not
                        // Spectrogram, and the first device has no test signal.
                        if (!Program.DeviceController.IsBusy)
                            return ScriptError.InputModeNone;
                        else if (Program.DeviceController.OverallDataType == InputDataType.Spectrogram)
                            return ScriptError.InputModeWrong;
                        else
                        {
                            bool IsTest = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.Resource.TestSignal;
                            if (IsTest)
                                return ScriptError.InputModeWrong;
                            else
                                return ScriptError.OK;
                        }
                    }

                // Passes only when the device is busy and the data type is anything but Raw, which
                // matches the input that StartMockedInput accepts.
                case ScriptCommandID.ITCalibration_1:
                    {
                        if (!Program.DeviceController.IsBusy)
                            return ScriptError.InputModeNone;

                        if (Program.DeviceController.OverallDataType == InputDataType.Raw)
                            return ScriptError.InputModeWrong;
                        else
                            return ScriptError.OK;

                    }

                // Has the same busy and Spectrogram rules as offset or gain, but here the test
                // signal must be on.
                case ScriptCommandID.QuasiZeroCalibration_1:
                    if (!Program.DeviceController.IsBusy)
                        return ScriptError.InputModeNone;

                    if (Program.DeviceController.OverallDataType == InputDataType.Spectrogram)
                        return ScriptError.InputModeWrong;

                    {
                        bool IsTest = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.Resource.TestSignal;
                        if (!IsTest)
                            return ScriptError.InputModeWrong;
                        else
                            return ScriptError.OK;
                    }

                // Stopping or ending requires input to be running. Calling it on an idle device
                // gives InputModeInvalid.
                case ScriptCommandID.StopInput:
                case ScriptCommandID.EndCalibration:
                    {
                        if (!Program.DeviceController.IsBusy)
                            return ScriptError.InputModeInvalid;
                        else
                            return ScriptError.OK;
                    }

                // These apply steps require the device to be idle, so they belong after input has
                // been stopped.
                case ScriptCommandID.ApplyOffsetCalibration:
                case ScriptCommandID.ApplyMasterCalibration:
                    {
                        if (!Program.DeviceController.IsIdle)
                            return ScriptError.InputModeInvalid;
                        else
                            return ScriptError.OK;
                    }

                case ScriptCommandID.Savecorrections:
                case ScriptCommandID.Loadcorrections:
                    return ScriptError.OK;

                case ScriptCommandID.SelectAll:
                case ScriptCommandID.DeselectAll:
                    return ScriptError.OK;
            }
            // Reached only for command IDs that have no case above.
            return ScriptError.Unckecked;
        }

        /// <summary>
        /// Runs ActiveScript synchronously and returns OK when every step passed. It also returns
        /// OK on cancel, so callers must read Cancelled to tell a cancel apart from a finished run.
        /// Otherwise it returns the first error from CheckCommand, and the failing step is neither
        /// messaged nor executed.
        /// </summary>
        internal ScriptError Process()
        {
            // This is set before the null check, so it stays true even when NotAvailable is
            // returned.
            _InProgress = true;

            ScriptError sError = ScriptError.OK;

            if (ActiveScript == null)
                return ScriptError.NotAvailable;
            

            ParentDlg.UpdateControlsInvoked(true, true, true, true);

            // Sizes the meter to the number of commands, then empties it. Each completed step adds
            // one tick.
            ParentDlg.ExecuteProgressCommand(ProgressMeterCommand.Init, ActiveScript.CommandList.Count);
            ParentDlg.ExecuteProgressCommand(ProgressMeterCommand.Clear);
            // Цикл по записям сценария

            for (int opIndex = 0; opIndex < ActiveScript.CommandList.Count; opIndex++)
            {
                CalibrationScriptCommand cmd = ActiveScript.CommandList[opIndex];

                // Published before the check, so the dialog shows the current step even when it
                // fails.
                _ActiveCommandID = cmd.CommandID;
                _ActiveScriptEntryIndex = opIndex;
                ParentDlg.UpdateControlsInvoked(false, false, false, true);


                // Validation comes first. A step that fails shows no message or caption and is not
                // executed.
                sError = CheckCommand(cmd);

                if (sError == ScriptError.OK)
                {
                    Icon icon = SystemIcons.Information;
                    // The message is split by CommonProc.SplitMBoxString and shown modeless, so
                    // the loop goes on without waiting for the user. The Idle steps that follow
                    // give the operator time to act.
                    if (!String.IsNullOrEmpty(cmd.TextMessage))
                    {
                        CommonProc.MBoxStrings mStr = CommonProc.SplitMBoxString(cmd.TextMessage);
                        MBox.ShowSplitted(mStr, icon, MBoxButtons.OK, MBoxFlags.Modeless);
                    }

                    if (!String.IsNullOrEmpty(cmd.Text))
                    {
                        // The caption is prefixed with the script's display name set in
                        // GetServiveItem.
                        string text1 = ActiveScript.Parameters.Name + ": " + cmd.Text;
                        ParentDlg.ExecuteProgressCommand(ProgressMeterCommand.Stage, 0, text1);
                    }

                    // Обработка сигнала или выполнение команды
                    if (cmd.CommandID == ScriptCommandID.Idle)
                    {
                        switch (cmd.CommandID)
                        {
                            case ScriptCommandID.Idle: // Нет сигнала
                                {
                                    // The slice count uses integer division. A 5000 ms wait gives
                                    // 25 slices, and 1100 ms gives 5 slices, so the extra 100 ms
                                    // is dropped. A count of 1 or less (Interval under 400) is
                                    // slept in one piece without a cancel check, so 300 ms sleeps
                                    // 300 at once.
                                    int segment_count = cmd.Interval / TimeSplit;
                                    // разделение задержки на интервалы чтобы была возможность прервать выполнение скрипта
                                    if (segment_count > 1) 
                                    {
                                        for (int i = 0; i < segment_count; i++)
                                        {
                                            System.Threading.Thread.Sleep(TimeSplit);
                                            // Leaves only the slicing loop. The check after the
                                            // step is what ends the script.
                                            if (Cancelled) break;
                                        }
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(cmd.Interval);
                                    }
                                }
                                break;
                        }
                    }
                    else // Выполнение команды
                    {
                        // Every non-Idle command, including StartInput, Apply and SelectAll, is
                        // carried out by the dialog. The next step starts only after this call
                        // returns.
                        ParentDlg.Execute(cmd);
                    }

                }

                // The check runs after the step, so a cancelled or failed step gets no progress
                // tick. A cancel keeps sError as OK.
                if (Cancelled || sError != ScriptError.OK) break;
                // Counts one step as done toward the total given at Init.
                ParentDlg.ExecuteProgressCommand(ProgressMeterCommand.Ticck); // Сигнал прогрессу: выполнен очередной шаг
            }

            // This holds the result of the last command checked, or OK for a script with no
            // commands.
            return sError;
        }

    }
}
