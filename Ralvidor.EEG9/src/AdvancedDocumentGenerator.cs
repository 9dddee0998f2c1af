/*
 * Builds synthetic EEG documents in the GARLARA format and fills them with generated samples. Each
 * public generator creates the document and stores patient data, then builds one or more sessions.
 * A session gets fixed session times, a simulated Resource_EEG chosen from the digits of a
 * description string, an input layout from GetStandardInput, a montage view and a data window
 * size. After the session is added, the document is saved and its binaries reconciled. Only then
 * are samples written, window by window, into an interleaved cyclic matrix whose bytes go to
 * WriteToBinary, before a final save and close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvidor.ObsaNor;
using Ralvidor.Hardware;
using Ralvidor.EEG9;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using System.Windows.Forms;


namespace Ralvidor.EEG9
{
    public static partial class AdvancedDocumentGenerator
    {
        /// <summary>
        /// Passed as the last argument of every GetRefModeUID call in the four sample-writing
        /// loops, so changing it changes how references are resolved for all generated documents at
        /// once.
        /// </summary>
        public const bool UseLogical = true;

       /// <summary>
       /// Maps a description string to a referent mode by its second character only: "ms70" gives
       /// MONO, "m198" gives AR, "mc70" gives CR_Cz. Any unlisted second character gives Unknown.
       /// The first character is free because the split-description callers put their session
       /// marker ('f' or 'm') there.
       /// </summary>
       public static ReferentOperationMode GetReferentOperationMode(string str)
        {
            // Lowercasing makes "MS70" and "ms70" pick the same mode; the digit cases are
            // unaffected.
            var s=str.ToLower();
            // A string of zero or one character has no second character to inspect, so it falls
            // through to Unknown.
            if(s.Length>1)
            {
                switch (s[1])
                {
                    case 's': return ReferentOperationMode.MONO;
                    case '1': return ReferentOperationMode.AR;
                    case '2': return ReferentOperationMode.Bipolar;
                    case 'r': return ReferentOperationMode.CSA;
                    case 'u': return ReferentOperationMode.LSD;
                    case 'l': return ReferentOperationMode.LongPrecPlusDoubleLineRef;
                    case 'e': return ReferentOperationMode.EKG;
                    case 'c': return ReferentOperationMode.CR_Cz;
                    case 'g': return ReferentOperationMode.GlabelaReference;
                    // The 'f', 'p' and 'x' cases build a custom mode around a single UID through
                    // ReferentForge instead of returning a predefined member.
                    case 'f': return ReferentForge.CreateCustomReferentOperationMode(UID.F7);
                    case 'p': return ReferentForge.CreateCustomReferentOperationMode(UID.E190);
                    case 'x': return ReferentForge.CreateCustomReferentOperationMode(UID.OUT3);
                    default: return ReferentOperationMode.Unknown;
                }
            }
            return ReferentOperationMode.Unknown;
        }

        /// <summary>
        /// The device version the description names after its first two characters (the second
        /// picks the referent mode): "ms70" gives 70. No digits there give 0; the vendor stays as
        /// given.
        /// </summary>
        private static int GetVersion(string str, ref VendorID vendorid)
        {
            // Digits anywhere from index 2 on are concatenated and other characters skipped:
            // "ms7a0" and "ms70" both give 70, and "ms" gives 0. A long run of digits exceeds int
            // range and wraps, since the arithmetic is unchecked by default.
            int version = 0;
            for (int i = 2; i < str.Length; i++)
                if (char.IsDigit(str[i]))
                    version = version * 10 + (str[i] - '0');
            return version;
        }
   
        /// <summary>
        /// Creates one input channel for uid and takes the data source's next column for it. Bit
        /// depth, units per sample, filter set and the three hardware filters all come from
        /// Resource, with the filters and filter set looked up for the given sampling frequency.
        /// </summary>
        private static InputCompositeChannel CreateInputChannel(DataSource datasource, Ralvidor.Hardware.Resource_EEG Resource, int SamplingFreuqency, UID uid, bool RandomCalibrationEnabled)
        {
            var instance = new InputCompositeChannel(uid);
            instance.BitsPerSample = Resource.Interface_GetBitsPerSample(uid);
            instance.UnitsPerSample = Resource.Interface_GetUnitsPerSample(uid);
            instance.FilterSetIndex = Resource.Interface_GetFilterSetIndex_(uid, SamplingFreuqency);
            instance.LowPass = Resource.Interface_GetLowHardwareFilter(uid, SamplingFreuqency);
            instance.HighPass = Resource.Interface_GetHighHardwareFilter(uid, SamplingFreuqency);
            instance.Notch = Resource.Interface_GetNotchHardwareFilter(uid, SamplingFreuqency);
            // Every channel made here is marked registered and measured in microvolts, whatever
            // its UID.
            instance.Registered = 1;
            instance.Units = MeasureUnits.uV;
            // With random calibration the gain is a fixed factor and the offset is
            // GetRandom(20000) minus 10000. Without it the channel has unit gain and zero offset,
            // which GenerateMontageTestGARLARADocumentSession relies on.
            if (RandomCalibrationEnabled)
            {
                instance.CalGain = 0.793432f;
                instance.CalOffset = (CommonProc.GetRandom(20000) - 10000);
            }
            else
            {
                instance.CalGain = 1.0f;
                instance.CalOffset = 0;
            }
            instance.DataSourceID = datasource.ID;
            // Post-increment: the channel gets the current line count as its column, then the
            // count grows. Starting from Lines = 0, the first three channels get columns 0, 1 and
            // 2 and Lines ends at 3. The order of calls is therefore the column order.
            instance.DataIndex = datasource.Lines++;
            return instance;

        }
        
        /// <summary>
        /// Writes a document with patient data and, optionally, one default session, but no
        /// generated samples.
        /// </summary>
        public static void GenerateEmptyGARLARADocument(string FullPathFileName, PatientInformation PatInfo, bool GenerateSessionEnabled)
        {
            var garlara = new GARLARADocument();  
            garlara.CreateDocument(FullPathFileName);
            // The caller's PatientInformation is cloned before it is stored. A null argument
            // stores an empty record instead.
            if (PatInfo != null)
            {
                garlara.root.PatientInfo = (PatientInformation)PatInfo.Clone();
            }
            else
            {
                garlara.root.PatientInfo = new PatientInformation();
            }
            if (GenerateSessionEnabled)
            {
                garlara.AddDefaultSession();
            }
            // The document is saved before CloseDocumentDirect, so the created file holds the
            // patient data and any default session.
            garlara.SaveDocument();
            garlara.CloseDocumentDirect();
            garlara = null;

        }
        /// <summary>
        /// Returns a record with fixed placeholder text in every listed field. The multi-frequency,
        /// test, free and montage generators use it in place of real patient data.
        /// </summary>
        private static PatientInformation GetStandardPatientData() {
            var PatInfo = new PatientInformation();
            PatInfo.SetValue(PatInfoID.ID, "TEST00000000", null);
            PatInfo.SetValue(PatInfoID.Name, "Тест Тестович Тестов", null);
            PatInfo.SetValue(PatInfoID.Sex, "М", null);
            PatInfo.SetValue(PatInfoID.Address, "Адрес", null);
            PatInfo.SetValue(PatInfoID.Blood, "152", null);
            PatInfo.SetValue(PatInfoID.Weight, "180", null);
            PatInfo.SetValue(PatInfoID.Comments, "Комментарий", null);
            PatInfo.SetValue(PatInfoID.Date2, "История", null);
            PatInfo.SetValue(PatInfoID.Diag, "Диагноз", null);
            PatInfo.SetValue(PatInfoID.Direct, "Направление", null);
            PatInfo.SetValue(PatInfoID.Doctor, "Врач", null);
            PatInfo.SetValue(PatInfoID.Hertz_D, "Давление D", null);
            PatInfo.SetValue(PatInfoID.Hertz_S, "Давление S", null);
            PatInfo.SetValue(PatInfoID.Head, "Едист", null);
            PatInfo.SetValue(PatInfoID.Height, "Рост", null);
            PatInfo.SetValue(PatInfoID.Job, "Работа", null);
            PatInfo.SetValue(PatInfoID.Pass, "Паспортные данные", null);
            PatInfo.SetValue(PatInfoID.Phone, "Телефон", null);
            PatInfo.SetValue(PatInfoID.PreDiag, "Предварительный диагноз", null);
            PatInfo.SetValue(PatInfoID.Job2, "Профессия", null);
            PatInfo.SetValue(PatInfoID.Res, "Зарезервировано", null);
            PatInfo.SetValue(PatInfoID.Weight2, "Вес", null);
            PatInfo.SetValue(PatInfoID.Weight3, "Коэффициент", null);
            // Hardwares is set three times in a row; which of the three values the record keeps
            // depends on SetValue.
            PatInfo.SetValue(PatInfoID.Hardwares, "--- A ---", null);
            PatInfo.SetValue(PatInfoID.Hardwares, "--- B ---", null);
            PatInfo.SetValue(PatInfoID.Hardwares, "--- C ---", null);
            PatInfo.SetValue(PatInfoID.National, "EEG", null);
            DateTime dt;
            // The birth date text is parsed with the current culture and the TryParse result is
            // not checked. If parsing fails, dt keeps default(DateTime) and that value's short
            // date string is stored.
            var parsed_date=DateTime.TryParse("08.10.1935",out dt);
            PatInfo.SetValue(PatInfoID.BirthDate, dt.ToShortDateString(), null);
            // Start date and start time are both taken from this one parsed value, as its short
            // date and long time strings.
            parsed_date = DateTime.TryParse("2001-10-12T07:14:42", out dt);

            PatInfo.SetValue(PatInfoID.StartDate, dt.ToShortDateString(), null);
            PatInfo.SetValue(PatInfoID.StartTime, dt.ToLongTimeString(), null);
            return PatInfo;
        }
        /// <summary>
        /// Builds the input layout for one data source: element type from FP1's sample width, an
        /// optional fixed commutation, then one channel per supported electrode with its alignment
        /// and referent mode, and a status channel last. Each channel's DataIndex follows creation
        /// order, which the write loops rely on when they pair column i with GetChannelByIndex(i).
        /// </summary>
        private static InputComposite GetStandardInput(Ralvidor.Hardware.Resource_EEG Resource, ReferentOperationMode RefMode, int SamplingFrequency, bool RandomCalibrationEnabled)
        {
            var Input = new InputComposite();

            // создаем лист подключенных электродов
            var conlist = Resource.GetSupportedUIDList(InputDataType.EEG);

            // Создает source и добавляет его к входному потоку
            DataSource ds = null; //Source for Normal channels
            // FP1's sample width stands for the whole source: 2 bytes give 16-bit elements, 3 or 4
            // bytes give 32-bit elements.
            switch (Resource.Interface_GetBytesPerSample(UID.FP1))
            {
                case 2:
                    ds = new DataSource(MatrixDataType._int16, SamplingFrequency);
                    break;
                case 3:
                case 4:
                    ds = new DataSource(MatrixDataType._int32, SamplingFrequency);
                    break;
                default:
                    // Any other width only shows a message box and leaves ds null.
                    MessageBox.Show("BPS:" + Resource.Interface_GetBytesPerSample(UID.FP1).ToString() + " not supported");
                    break;
            }     
            
            // All channels below are attached to this single data source, so DataSources[0] in the
            // callers is this source.
            Input.AddDataSource(ds);
            Input.Commutation = new CommutationProfile();
            // The commutation profile is always named "Gen"; it starts empty and only version 98
            // fills it.
            Input.Commutation.Parameters.Name = "Gen";

            // Only a version-98 resource gets this explicit map of electrode UIDs to output UIDs.
            // Every other version keeps an empty commutation, and the lookups below then resolve
            // each UID through GetElectrodeInstanceForLogical alone.
            if (Resource.Version == 98)
            {
                Input.Commutation.AddElectrode(new Electrode(UID.FP1, UID.OUT1, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.FP2, UID.OUT2, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.F3, UID.OUT3, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.F4, UID.OUT4, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.F7, UID.OUT7, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.F8, UID.OUT8, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.Cz, UID.OUT10, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.__OUT1, UID.STIM1, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.__OUT2, UID.STIM2, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.__OUT3, UID.RESP, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.__OUT4, UID.CAP, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.A1, UID.OUT21, 0, null, ElectrodeState.Normal, null));
                Input.Commutation.AddElectrode(new Electrode(UID.A2, UID.OUT22, 0, null, ElectrodeState.Normal, null));
            }
            // получаем номера каждого электрода и заводим его первый раз в поток
            ds.Lines = 0;
            // Lines was reset just above, so column numbering starts at 0 here. The ranges
            // FP1..EEG_LAST, __OUT1..__OUT8 and ECG..CO2 are walked by UID value, and a UID
            // becomes a channel only when its physical UID is in the resource's supported EEG
            // list.
            for (UID Electrode = UID.FP1; Electrode <= UID.EEG_LAST; Electrode += 1)
            {

                var _el = Ralvidor.Essentials.Electrode.GetElectrodeInstanceForLogical(Input.Commutation.Electrodes, Electrode, true);
                if (conlist.Contains(_el.PhysicalUID))
                {
                    // The channel carries the logical UID of the looked-up electrode, not the loop
                    // variable. With a commutation map, the two can differ.
                    var FullElectrodeUID = _el.LogicalUID;
                    var k = CreateInputChannel(ds, Resource, SamplingFrequency, FullElectrodeUID, RandomCalibrationEnabled);
                    // MONO and Unknown take the device's own alignment for the electrode. Every
                    // other mode aligns to the active device.
                    if (RefMode == ReferentOperationMode.MONO || RefMode == ReferentOperationMode.Unknown)
                    {
                        k.Align = (GenericAlign)Resource.GetGenericAlign(FullElectrodeUID);
                    }
                    else
                    {
                        k.Align = GenericAlign.ActiveDevice;
                    }
                    k.RefMode = RefMode;
                    Input.IncorporateChannel(k);
                }
            }

            // The __OUT channels always get ActiveDevice alignment and NoiseBipolar mode, whatever
            // RefMode was passed.
            for (UID Electrode = UID.__OUT1; Electrode <= UID.__OUT8; Electrode += 1)
            {
                var _el = Ralvidor.Essentials.Electrode.GetElectrodeInstanceForLogical(Input.Commutation.Electrodes, Electrode, true);
                if (conlist.Contains(_el.PhysicalUID))
                {
                    var FullElectrodeUID = _el.LogicalUID;
                    var k = CreateInputChannel(ds, Resource, SamplingFrequency, FullElectrodeUID, RandomCalibrationEnabled);
                    k.Align = GenericAlign.ActiveDevice;
                    k.RefMode = ReferentOperationMode.NoiseBipolar;
                    Input.IncorporateChannel(k);
                }
            }
            
            // Channels from ECG through CO2 keep the caller's RefMode but are always aligned to
            // the active device.
            for (UID Electrode = UID.ECG; Electrode <= UID.CO2; Electrode += 1)
            {
                var _el = Ralvidor.Essentials.Electrode.GetElectrodeInstanceForLogical(Input.Commutation.Electrodes, Electrode, true);
                if (conlist.Contains(_el.PhysicalUID))
                {
                    var FullElectrodeUID = _el.LogicalUID;
                    var k = CreateInputChannel(ds, Resource, SamplingFrequency, FullElectrodeUID, RandomCalibrationEnabled);
                    k.Align = GenericAlign.ActiveDevice;
                    k.RefMode = RefMode;
                    Input.IncorporateChannel(k);
                }
            }
            // The ear and N channels are chosen from the mode's processing mode rather than the
            // raw RefMode. A custom mode from ReferentForge therefore gets them according to what
            // ProcessingMode returns for it.
            var RefModeMode = RefMode.ProcessingMode();
            // In MONO processing an N channel is added with no alignment, without checking the
            // supported list.
            if (RefModeMode == ReferentOperationMode.MONO)
            {
                // Добавим N
                UID Electrode = UID.N;
                var k = CreateInputChannel(ds, Resource, SamplingFrequency, Electrode, RandomCalibrationEnabled);
                k.Align = GenericAlign.None;
                k.RefMode = ReferentOperationMode.MONO;
                Input.IncorporateChannel(k);
            }
            else if (RefModeMode == ReferentOperationMode.CR || RefModeMode == ReferentOperationMode.AR || RefModeMode == ReferentOperationMode.Bipolar || RefModeMode == ReferentOperationMode.CSA || RefModeMode == ReferentOperationMode.LSD || RefModeMode == ReferentOperationMode.GlabelaReference || RefModeMode == ReferentOperationMode.LongPrecPlusDoubleLineRef || RefModeMode == ReferentOperationMode.EKG)
            {
                
                // For the listed reference-based modes, A1 becomes a left-ear channel if
                // supported, and A2 below a right-ear channel.
                UID Electrode = UID.A1;
                Ralvidor.Essentials.Electrode _el;
                
                _el = Ralvidor.Essentials.Electrode.GetElectrodeInstanceForLogical(Input.Commutation.Electrodes, Electrode, true);
                if (conlist.Contains(_el.PhysicalUID))
                {
                    var FullElectrodeUID = _el.LogicalUID;
                    var k = CreateInputChannel(ds, Resource, SamplingFrequency, FullElectrodeUID, RandomCalibrationEnabled);
                    // Ear alignment and the caller's RefMode are stored together, so the
                    // generator's GetData_ sees both the ear side and the mode.
                    k.Align = GenericAlign.LeftEar;
                    k.RefMode = RefMode;
                    Input.IncorporateChannel(k);
                }
                
                // The second lookup uses A2. The UID used for the channel is also set to A2 on the
                // next line, so the A2 channel depends on whether A2 is supported.
                _el = Ralvidor.Essentials.Electrode.GetElectrodeInstanceForLogical(Input.Commutation.Electrodes, UID.A2, true);
                if (conlist.Contains(_el.PhysicalUID))
                {
                    var FullElectrodeUID = _el.LogicalUID; FullElectrodeUID = UID.A2;
                    var k = CreateInputChannel(ds, Resource, SamplingFrequency, FullElectrodeUID, RandomCalibrationEnabled);
                    k.Align = GenericAlign.RightEar;
                    k.RefMode = RefMode;
                    Input.IncorporateChannel(k);
                }
            }

            // Создадим уникальный идентификатор и последний канал "DataSource.Status
            var k1 = new InputCompositeChannel(UID.Stat);
            // The status channel is built directly, without CreateInputChannel, so it has no
            // filters, calibration or units from the resource. Because it is created last, it
            // always takes the final column. For example, with 20 columns already used it gets
            // DataIndex 20 and Lines becomes 21.
            k1.DataSourceID = ds.ID;
            k1.DataIndex = ds.Lines++;
            Input.IncorporateChannel(k1);
            


            // The finished layout is marked RawInput before it is returned.
            Input.State = ProcessingSecureState.RawInput;
            return Input;
        }
        /// <summary>
        /// Adds one view channel for each UID from FP1 through O2 inclusive, every one referenced
        /// to ref_UID.
        /// </summary>
        private static ViewComposite GetStandardView(UID ref_UID)
        {
            var ViewObject = new ViewComposite();
            // Hорм.1

            for (var _electrode = UID.FP1; _electrode <= UID.O2; _electrode += 1)
            {
                var _channel = new ViewCompositeChannel(_electrode, ref_UID, null);
                ViewObject.AddChannel(_channel);
            }
            return ViewObject;
        }
        /// <summary>
        /// Builds one session whose electrode channels are sines at 1 Hz, 2 Hz, 3 Hz and so on by
        /// UID order. The description gives both the device version (default 70) and the referent
        /// mode.
        /// </summary>
        public static void GenerateMultiFreqGARLARADocument(string FullPathFileName, string NewDocumentDescription)
        {
            var garlara = new GARLARADocument();
            garlara.CreateDocument(FullPathFileName);            
            var PatInfo = GetStandardPatientData();
            
            garlara.SetPatientInformation(PatInfo);

            var Session = new Session();
            var Info = new SessionInformation();
            
            
            // Every session built in this class gets these same fixed register, start and stop
            // times.
            Info.RegisterDateTime = DateTime.Parse("2004-10-12T07:14:00");
            Info.SetStartDateTime(DateTime.Parse("2008-05-27T07:14:52"));
            Info.StopDateTime = DateTime.Parse("2011-04-13T22:10:32");
            Session.Info = Info;

            var vendorid = VendorID.RALVIDOR_UNKNOWN;
            // Version digits come from the description after its first two characters; no digits
            // fall back to 70 on the next lines.
            var version = GetVersion(NewDocumentDescription, ref vendorid);
            if(version==0)
            {
                version = 70;
            }
            // The simulated resource supplies the device name, supported electrode list, sample
            // widths and filters used by everything below.
            var Resource = new Resource_EEG(vendorid, version,"");

            Session.HardwareInfo = new List<HardwareInformation>();
            var HardwareInfo = new HardwareInformation();
            HardwareInfo.HardwareClass = HardwareClassID.Basic;
            HardwareInfo.Name = Resource.GetDeviceName();

            // The serial number is the result of validating "000" with the resource rather than a
            // fixed string.
            HardwareInfo.SetParameters(vendorid, version, Resource.ValidateSerialNumber("000"), null);
            

            Session.AddHardwareInfo(HardwareInfo);

            var RefMode = GetReferentOperationMode(NewDocumentDescription);
            var SamplingFrequency = 500;
            // Random calibration is on, so each channel's CalOffset differs and is passed on as
            // the signal offset below.
            Session.Input = GetStandardInput(Resource, RefMode, SamplingFrequency, true);
            
            //Позволяет убедиться, что циклической матрицей можно управлять.
            Session.Input.DataSources[0].TotalExpandedSampleCount = 150000;
            // The source holds 150000 samples, which is 300 s at 500 Hz, in windows of 1000
            // samples. That makes exactly 150 full windows.
            Session.Input.DataSources[0].DeployMatrixWindow(1000, true);

            Session.View = new ViewComposite();
            // The loop stops before Oz, so Oz itself gets no view channel. Every channel shown is
            // referenced to ANALOG_MONTAGE_MF.
            for (var _electrode = UID.FP1; _electrode < UID.Oz; _electrode += 1)
            {
                var _channel = new ViewCompositeChannel(_electrode, UID.ANALOG_MONTAGE_MF, null);
                Session.View.AddChannel(_channel);
            }
            Session.View.Parameters.Name = "Multi Freq";

            var group = new LeadGroup();
            Session.View.GroupManager.Groups.Add(group);

            

            // ViewOriginal is a clone of the view as built, so it stays separate from later edits
            // to View.
            Session.ViewOriginal = (ViewComposite)Session.View.Clone();

            // Order here: the session is added, the document saved, then the binaries reconciled.
            // Samples are written only after that, and the document is saved again at the end.
            garlara.AddSession(Session);

            garlara.SaveDocument();
            int ReconcilePackageSize = 600;// w-h/6

            garlara.ReconcileBinaries(Session, ReconcilePackageSize, true);
             

            // Samples are written only for sessions whose input reports IsSecured; the rest keep
            // their reconciled binaries unwritten. The loop runs over all sessions in the
            // document, which here is the one just added.
            foreach (var akt_sess in garlara.root.Sessions)if(akt_sess.Input.IsSecured())
                foreach (var datasource in akt_sess.Input.DataSources)
                {
                    //Cicl Mastrix (Make data)
                    var datasource_task = new DataSource(datasource);
                    // datasource_task is built from the real source and only its WindowSamples and
                    // TotalExpandedSampleCount are read. The samples themselves go into the real
                    // source's matrix.
                    datasource_task.DeployMatrixWindow();

                    long CircleIndex = (datasource_task.TotalExpandedSampleCount / datasource_task.WindowSamples);
                    // One generator serves all channels of the source, at the source's sampling
                    // frequency.
                    var fore = new Ralvidor.Essentials.SignalGenerator(datasource.SamplingFrequency);
                    foreach (InputCompositeChannel akt_chan in akt_sess.Input.Channels)
                    {
                        var ElectrodeNumber = (int)akt_chan.UID;
                        // Scales a target of 50 units into sample counts: with 0.5 units per
                        // sample the amplitude is 100 counts.
                        var ChanFactor = 50f / akt_chan.UnitsPerSample;
                        var offset = akt_chan.CalOffset;
                        // Frequency rises by 1 Hz per UID step from FP1: FP1 gets 1 Hz, the next
                        // UID value 2 Hz.
                        var Freq = (int)akt_chan.UID - ((int)UID.FP1) + 1.0;
                        
                        var akt_chan_type = UIDDefaultsEx.GetType(akt_chan.UID);
                        // Only UIDs typed as Electrode get signal parameters. Columns for which
                        // GetData_ then gives null are left unwritten in the window.
                        if (akt_chan_type == UTID.Electrode)
                        {
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, Freq, ChanFactor, offset);
                        }
                    }
                    //addParameter для каждой лини, чтобы имелся источник для wafemaker
                    long WindowIndex = 0;
                    // A do-while always writes at least one window. With a total of 0 samples it
                    // writes a single window of 0 samples.
                    do
                    {
                          
                        long akt_nature_window_count = datasource_task.WindowSamples;
                        // The last window is cut to the samples that remain. With a total of 2500
                        // and windows of 1000, the third window writes 500.
                        if (datasource_task.TotalExpandedSampleCount - WindowIndex < datasource_task.WindowSamples)
                        {
                            akt_nature_window_count = datasource_task.TotalExpandedSampleCount - WindowIndex;
                        }
                        // AccessMatrix is cast to both element types; only the one matching the
                        // source's data type is non-null, and only that branch writes.
                        var matrix_int = datasource.AccessMatrix() as CyclicDataMatrix<int>;
                        var matrix_short = datasource.AccessMatrix() as CyclicDataMatrix<short>;

                        // The generator produces exactly the current window's sample count before
                        // any channel reads from it.
                        fore.Generate((int)akt_nature_window_count);
                        for (var i = 0; i < datasource.Lines; i++)
                        {
                            var akt_chan = (InputCompositeChannel)akt_sess.Input.GetChannelByIndex(i);

                            var chan_uid = akt_chan.UID;
                            var ElectrodeNumber = (int)chan_uid;

                            // The reference UID comes from the channel's own referent mode.
                            // GetData_ then combines the channel, that reference and the channel's
                            // alignment.
                            var refuid = fore.GetRefModeUID(null, akt_chan.RefMode, UseLogical);// AS
                            var dat = fore.GetData_(chan_uid, refuid, akt_chan.Align);
                            if (dat != null)
                            {
                                if (matrix_int != null)
                                {
                                    for (var j = 0; j < akt_nature_window_count; ++j)
                                    {
                                        // Samples are interleaved by time: sample j of column i
                                        // sits at j × Lines + i. With 25 lines, sample 2 of column
                                        // 3 is at index 53.
                                        matrix_int.data[(j) * datasource.Lines + i] = (int)dat[j];
                                    }
                                }
                                if (matrix_short != null)
                                {
                                    for (var j = 0; j < akt_nature_window_count; ++j)
                                    {
                                        // For a 16-bit source, each generated value is cast to
                                        // short as it is stored.
                                        matrix_short.data[(j) * datasource.Lines + i] = (short)dat[j];
                                    }
                                }
                            }
                            

                        }

                        var DataFilename = akt_sess.GetBinaryFileName(datasource);
                        var Buffer = datasource.GetByteArray();
                        // Only the filled part of the buffer is written: window count × lines ×
                        // bytes per sample. For example, 1000 × 25 × 2 gives 50000 bytes.
                        garlara.WriteToBinary(datasource, Buffer, (int)(akt_nature_window_count * datasource.Lines * datasource.BytesPerSample));

                        // The index always grows by a full window, so after a shortened last
                        // window it passes the total and the loop ends.
                        WindowIndex += datasource_task.WindowSamples;
                    }
                    while (WindowIndex < datasource_task.TotalExpandedSampleCount)

                        ;

                }

            // The second save records the document state after all binary writes, then the
            // document is closed.
            garlara.SaveDocument();
            garlara.CloseDocument();
            garlara = null;
        }
        /// <summary>
        /// Holds the switching state of one status event while the test generator walks through
        /// samples.
        /// </summary>
        class GenEvent
        {
            /// <summary>
            /// True while the event's bit is being set in each status sample.
            /// </summary>
            public bool State;
            /// <summary>
            /// Samples left before State flips. It starts at 0, so the first sample flips every
            /// non-keyboard event on.
            /// </summary>
            public int Length;
            /// <summary>
            /// The DataEvent bit that is ORed into the status word while State is true.
            /// </summary>
            public int Mask;
            public GenEvent(int Mask)
            {
                this.Mask = Mask;
            }
        }
 /// <summary>
 /// Builds one session with fixed CSA referencing, ten generators used in rotation window by
 /// window, a hand-made 16 Hz sine on P4, and random event bits in the status channel. The
 /// description supplies only the device version and vendor defaults.
 /// </summary>
 public static void GenerateTestGARLARADocument(string FullPathFileName, string NewDocumentDescription)
        {
            // One entry per status event that the test sample loop can set; the list order is the
            // order the events are checked for each sample.
            var list = new List<GenEvent>();
            list.Add(new GenEvent((int)DataEvent.Sound1));
            list.Add(new GenEvent((int)DataEvent.Sound2));
            list.Add(new GenEvent((int)DataEvent.Sound3));
            list.Add(new GenEvent((int)DataEvent.Sound4));
            list.Add(new GenEvent((int)DataEvent.Foto1));
            list.Add(new GenEvent((int)DataEvent.Foto2));
            list.Add(new GenEvent((int)DataEvent.Foto3));
            list.Add(new GenEvent((int)DataEvent.Foto4));
            list.Add(new GenEvent((int)DataEvent.Mars));
            list.Add(new GenEvent((int)DataEvent.IMPEDANS));
            list.Add(new GenEvent((int)DataEvent.REMARK));
            list.Add(new GenEvent((int)DataEvent.KeyBoardKnock));
            list.Add(new GenEvent((int)DataEvent.KeyBoardButton));

            // A single Random instance, created once per call, drives both the event timings and
            // the keyboard hits.
            var rnd = new Random();

            //Массив сигналов
            int ngen_freq=1;
            // Phase and frequency arrays for the hand-made P4 sine. With one generator,
            // gen_freq[0] is 16 Hz and its phase starts at 0.
            double[] gen_faze=new double[ngen_freq];
            double[] gen_freq=new double[ngen_freq];
            for (var i = 0; i < ngen_freq; i++)
            {
                gen_freq[i] = (i + 1)*16; // Типо частоты
                gen_faze[i] = 0.0;
            }

            // Peak amplitude of the P4 sine, in sample counts before the cast to short.
            double generator_amplitude = 253.1004808909137;
            double GenAmp = 6.283185307179586 * gen_freq[0] / 256.0;


            
            var garlara = new GARLARADocument();
            garlara.CreateDocument(FullPathFileName);
            
            var PatInfo = GetStandardPatientData();
            garlara.SetPatientInformation(PatInfo);

            var Session = new Session();
            var Info = new SessionInformation();
            Info.RegisterDateTime = DateTime.Parse("2004-10-12T07:14:00");
            Info.SetStartDateTime(DateTime.Parse("2008-05-27T07:14:52"));
            Info.StopDateTime = DateTime.Parse("2011-04-13T22:10:32");
            Session.Info = Info;

            // BasicEEG is kept when the description has version digits.
            ProtocolMode ProtocolMode = ProtocolMode.BasicEEG;
            var vendorid = VendorID.RALVIDOR_UNKNOWN;
            var version = GetVersion(NewDocumentDescription, ref vendorid); 
          

            // With no digits, the device becomes version 98 and the protocol mode switches to
            // BasicOperativeMemento, so "t" and "tx" both produce a version-98 session.
            if (version==0)
            {
                version = 98;
                ProtocolMode = ProtocolMode.BasicOperativeMemento;
            }
            // An unknown vendor becomes RALVIDOR; GetVersion leaves vendorid as it was passed, so
            // this branch always applies here.
            if(vendorid==VendorID.RALVIDOR_UNKNOWN)
            {
                vendorid = VendorID.RALVIDOR;
            }

            var Resource = new Resource_EEG(vendorid, version, "");

            Session.HardwareInfo = new List<HardwareInformation>();
            var HardwareInfo = new HardwareInformation();
            HardwareInfo.HardwareClass = HardwareClassID.Basic;
            // Unlike the other generators, this session also records a protocol class and protocol
            // mode in its hardware info.
            HardwareInfo.ProtocolClass = ProtocolClassID.EEG98_FeedBackOnline;
            HardwareInfo.ProtocolMode = ProtocolMode;
            HardwareInfo.Name = Resource.GetDeviceName();
            HardwareInfo.SetParameters(vendorid, version, Resource.ValidateSerialNumber("000"), null);            

            Session.AddHardwareInfo(HardwareInfo);

            // The referent mode is fixed to CSA here and not read from the description, so the
            // A1/A2 ear channels are added if supported.
            var RefMode = ReferentOperationMode.CSA;
            
            var SamplingFrequency = 500;
            Session.Input = GetStandardInput(Resource, RefMode, SamplingFrequency, true);

            //Позволяет убедиться, что циклической матрицей можно управлять.
            Session.Input.DataSources[0].TotalExpandedSampleCount = (int)SamplingFrequency * 60 * 10;
            // 500 × 60 × 10 = 300000 samples (ten minutes) in windows of 2000 samples (4 s), which
            // is 150 windows.
            Session.Input.DataSources[0].DeployMatrixWindow(SamplingFrequency * 4, true);

            // The view references FP1..O2 to Unknown_.
            Session.View = GetStandardView(UID.Unknown_);

            garlara.AddSession(Session);

            garlara.SaveDocument();
            int ReconcilePackageSize = 600;// w-h/6

            garlara.ReconcileBinaries(Session, ReconcilePackageSize, true);
             

            // As in the multi-frequency generator, only sessions whose input IsSecured get
            // samples.
            foreach (var akt_sess in garlara.root.Sessions) if(akt_sess.Input.IsSecured())
                foreach (var datasource in akt_sess.Input.DataSources)
                {
               
                    // Holds the ten generators that later take turns, one per window.
                    var releaser_sources = new List<SignalGenerator>();

                    var datasource_task = new DataSource(datasource);
                    datasource_task.DeployMatrixWindow();

                    var CircleIndex = (datasource_task.TotalExpandedSampleCount / datasource_task.WindowSamples);

                    double coefringnext = 1.0;
                    var fore_id = 0;
                    // Ten generators are built with the base frequency doubling each time: 1, 2,
                    // 4, up to 512 Hz for the default channels.
                    for (var release = 0; release < 10; release++)
                    {
                        var fore = new SignalGenerator(datasource.SamplingFrequency);
                        foreach (InputCompositeChannel akt_chan in akt_sess.Input.Channels)
                        {
                            // Every channel's stored CalOffset is reset to 0 on each of the ten
                            // passes, and the generated signals use an offset of 0 too.
                            akt_chan.CalOffset = 0.0f;
                            var ElectrodeNumber = (int)akt_chan.UID;
                            var ChanFactor = 50f / akt_chan.UnitsPerSample;

                            var offset = 0.0;
                            switch (akt_chan.UID)
                            {
                                // LOW gets a very slow sine, 0.001 Hz for the first generator, at
                                // ten times the usual amplitude.
                                case UID.LOW: fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, coefringnext * 0.001, ChanFactor * 10.0, 0.0); break;
                                // Stat gets no signal parameters because its column is filled
                                // directly by the event code in the write loop.
                                case UID.Stat: break;//Status сам заполняется
                                // Cz keeps the same 16 Hz sine at a fixed amplitude of 670 in
                                // every generator, so only its phase source changes between
                                // windows.
                                case UID.Cz: fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, 16 /*Это фиксировано по протоколу*/, 670.0, offset); break;
                                default: fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, coefringnext, ChanFactor, offset); break;
                            }

                        }

                        // Doubling after each pass gives the next generator twice the frequency of
                        // the previous one.
                        coefringnext *= 2.0;
                        releaser_sources.Add(fore);
                    }
                    //Заполняем релизеры pearsonee'ом
                    var rind = 0;
                    long AktIndex = 0;
                    // Windows are written until the break below. The generator index cycles 0..9,
                    // so window 10 reuses generator 0 and the pattern repeats every 40 s.
                    while (true)
                    {
                       
                            // rind is wrapped before use, so after the tenth window it returns to
                            // the first generator.
                            if (rind >= releaser_sources.Count)
                                rind = 0;

                            var fore = releaser_sources[rind];

                            // The window size is cut for the final window exactly as in the other
                            // generators.
                            long akt_nature_window_count = datasource_task.WindowSamples;
                            if (datasource_task.TotalExpandedSampleCount - AktIndex < datasource_task.WindowSamples)
                            {
                                akt_nature_window_count = datasource_task.TotalExpandedSampleCount - AktIndex;
                            }

                            var matrix_int = datasource.AccessMatrix() as CyclicDataMatrix<int>;
                            var matrix_short = datasource.AccessMatrix() as CyclicDataMatrix<short>;

                            // Only the generator whose turn it is produces samples for this
                            // window.
                            fore.Generate((int)akt_nature_window_count);
                            for (var i = 0; i < datasource.Lines; i++)
                            {
                                var akt_chan = (InputCompositeChannel)akt_sess.Input.GetChannelByIndex(i);
                                
                                var chan_uid = akt_chan.UID;
                                // The status column is written by the event code and not by the
                                // generator.
                                if (chan_uid == UID.Stat)
                                {
                                    // The event bits lie above bit 15, so a 2-byte status word
                                    // holds none of them and stays 0.
                                    if (matrix_int == null)
                                        continue;
                                    // The column is cleared first because every event below ORs
                                    // its bit into the value.
                                    for (var j = 0; j < akt_nature_window_count; ++j)
                                    {
                                        matrix_int.data[(j) * datasource.Lines + i] = 0;
                                    }
                                    for (var j = 0; j < akt_nature_window_count; ++j)
                                    {
                                        // For each sample, every event in the list gets one update
                                        // step, so the events switch on and off independently.
                                        for (var s = 0; s < list.Count; s++)
                                        {
                                            var ev = (DataEvent)list[s].Mask;
                                            if (ev == DataEvent.KeyBoardKnock)
                                            {
                                                // Keyboard events ignore State and Length. Each
                                                // sample has a 1 in 1000 chance per event, roughly
                                                // once every 2 s at 500 Hz.
                                                if (rnd.Next(1000) == 1)
                                                {
                                                    matrix_int.data[(j) * datasource.Lines + i] |= (int)DataEvent.KeyBoardKnock;
                                                }

                                            }
                                            else if (ev == DataEvent.KeyBoardButton)
                                            {
                                                if (rnd.Next(1000) == 1)
                                                {
                                                    matrix_int.data[(j) * datasource.Lines + i] |= (int)DataEvent.KeyBoardButton;
                                                }
                                            }
                                            else
                                            {

                                                // While State is true, the event's bit is set in
                                                // this sample's status word.
                                                if (list[s].State)
                                                {
                                                    var mask = list[s].Mask;
                                                    matrix_int.data[(j) * datasource.Lines + i] |= mask;
                                                }
                                                // Length counts down to 0 and then flips State, and
                                                // the new Length is drawn for the state just
                                                // entered.
                                                if (list[s].Length > 0) list[s].Length--;
                                                if (list[s].Length == 0)
                                                {
                                                    list[s].State = !list[s].State;
                                                    switch (ev)
                                                    {
                                                        // Mars, IMPEDANS and REMARK stay on for 200–249
                                                        // samples (about 0.4–0.5 s at 500 Hz) and off for
                                                        // 100–4099 samples.
                                                        case DataEvent.Mars:
                                                        case DataEvent.IMPEDANS:
                                                        case DataEvent.REMARK:
                                                            {
                                                                if (list[s].State)
                                                                {
                                                                    list[s].Length = 200 + rnd.Next(50);
                                                                }
                                                                else
                                                                {
                                                                    list[s].Length = rnd.Next(4000) + 100;
                                                                }
                                                                break;
                                                            }
                                                        // All other events stay on for 20–119 samples and
                                                        // off for 100–1099 samples.
                                                        default:
                                                            if (list[s].State)
                                                            {
                                                                list[s].Length = 20 + rnd.Next(100);
                                                            }
                                                            else
                                                            {
                                                                list[s].Length = rnd.Next(1000) + 100;
                                                            }
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }
                                else if (chan_uid == UID.P4)
                                {
                                    // P4 ignores the rotating generators and takes the hand-made
                                    // sine. Its phase lives outside the window loop, so the wave
                                    // continues across windows and generator changes.
                                    for (var j = 0; j < akt_nature_window_count; ++j)
                                    {
                                        double res_value = 0.0;
                                        for (var na = 0; na < ngen_freq; na++)
                                        {
                                            // Phase advances by 2π × frequency / sampling rate per
                                            // sample: 2π × 16 / 500 ≈ 0.201 rad, so one cycle
                                            // spans 31.25 samples.
                                            var generator_amplitude_task = 6.283185307179586 * gen_freq[na] / SamplingFrequency;
                                            var value = generator_amplitude * Math.Sin(gen_faze[na]);
                                            res_value += value;
                                            gen_faze[na] += generator_amplitude_task;
                                        }

                                        // The value is truncated to short before it is stored in
                                        // the matrix.
                                        if (matrix_int != null)
                                            matrix_int.data[(j) * datasource.Lines + i] = (short)res_value;
                                        if (matrix_short != null)
                                            matrix_short.data[(j) * datasource.Lines + i] = (short)res_value;
                                    }

                                }

                                else
                                {
                                    var ElectrodeNumber = (int)chan_uid;

                                    // All other channels read the current turn's generator through
                                    // its referent mode and alignment, just like the
                                    // single-generator loops.
                                    var refuid = fore.GetRefModeUID(null, akt_chan.RefMode, UseLogical);// AS
                                    var dat = fore.GetData_(chan_uid, refuid, akt_chan.Align);
                                    if (dat != null)
                                    {

                                        if (matrix_int != null)
                                        {
                                            for (var j = 0; j < akt_nature_window_count; ++j)
                                            {
                                                // Same interleaved layout as the status and P4
                                                // columns: sample j of column i at j × Lines + i.
                                                matrix_int.data[(j) * datasource.Lines + i] = (int)dat[j];
                                            }
                                        }
                                        if (matrix_short != null)
                                        {
                                            for (var j = 0; j < akt_nature_window_count; ++j)
                                            {
                                                matrix_short.data[(j) * datasource.Lines + i] = (short)dat[j];
                                            }
                                        }
                                    }
                                }

                            }

                            var DataFilename = akt_sess.GetBinaryFileName(datasource);
                            var Buffer = datasource.GetByteArray();
                            // As elsewhere, only the filled window count of the buffer is written
                            // to the session's binary.
                            garlara.WriteToBinary(datasource, Buffer, (int)(akt_nature_window_count * datasource.Lines * datasource.BytesPerSample));
                        
                            // The loop stops as soon as the index reaches the total; rind only
                            // advances when another window follows.
                            AktIndex += datasource_task.WindowSamples;
                            if (AktIndex >= datasource_task.TotalExpandedSampleCount)
                                break;
                            rind++;

                    }
                }

            // Final save after all windows are written, then close.
            garlara.SaveDocument();
            garlara.CloseDocument();
            garlara = null;
        }
        /// <summary>
        /// Builds one session per 'f'-separated part of the description, all in one document saved
        /// and closed once at the end.
        /// </summary>
        public static void GenerateFreeGARLARADocument(string FullPathFileName, string NewDocumentDescription)
        {
            var garlara = new GARLARADocument();
            garlara.CreateDocument(FullPathFileName);        
            
            var PatInfo = GetStandardPatientData();
            garlara.SetPatientInformation(PatInfo);
            
            // Splitting "fs70fu98" gives "", "s70" and "u98". Empty or blank pieces are skipped.
            var sesssions=NewDocumentDescription.Split('f');
            for(var i=0;i<sesssions.Length;i++)
            {
                if(!string.IsNullOrWhiteSpace(sesssions[i]))
                {
                    // The 'f' removed by the split is put back so that GetReferentOperationMode
                    // still finds the mode letter at index 1: "s70" becomes "fs70", which gives
                    // MONO and version 70.
                    var s = string.Format("f{0}", sesssions[i]);
                    // The index is the piece's position in the split, so for "fs70fu98" the
                    // sessions are named SessionN1 and SessionN2.
                    GenerateFreeGARLARADocumentSession (garlara,s,i );
                }

            }
            garlara.SaveDocument();
            garlara.CloseDocument();
            garlara = null;
        }

        /// <summary>
        /// Adds one session to an already created document and writes its samples. The description
        /// gives the version (default 70) and the referent mode, and the view pairs electrodes with
        /// many reference UIDs.
        /// </summary>
        public static void GenerateFreeGARLARADocumentSession(GARLARADocument doc_file, string NewDocumentDescription,int SessionIndex)
        {
            var Session = new Session();
            // Sessions are told apart by the split index passed in by the caller.
            Session.Name=string.Format("SessionN{0}",SessionIndex);
            var Info = new SessionInformation();
            Info.RegisterDateTime = DateTime.Parse("2004-10-12T07:14:00");
            Info.SetStartDateTime(DateTime.Parse("2008-05-27T07:14:52"));
            Info.StopDateTime = DateTime.Parse("2011-04-13T22:10:32");
            Session.Info = Info;

            var vendorid = VendorID.RALVIDOR_UNKNOWN;
            var version = GetVersion(NewDocumentDescription, ref vendorid);
            
            if (version == 0)
            {
                version = 70;
            }
            var Resource = new Resource_EEG(vendorid, version, "");

            Session.HardwareInfo = new List<HardwareInformation>();
            var HardwareInfo = new HardwareInformation();
            HardwareInfo.HardwareClass = HardwareClassID.Basic;
            HardwareInfo.Name = Resource.GetDeviceName();

            HardwareInfo.SetParameters(vendorid, version, Resource.ValidateSerialNumber("000"), null);

            Session.AddHardwareInfo(HardwareInfo);

            var RefMode = GetReferentOperationMode(NewDocumentDescription);
            var SamplingFrequency = 500;
            // Random calibration is on, so each channel's CalOffset becomes the offset of its
            // generated signal below.
            Session.Input = GetStandardInput(Resource, RefMode, SamplingFrequency, true);

            //Позволяет убедиться, что циклической матрицей можно управлять.
            Session.Input.DataSources[0].TotalExpandedSampleCount = 500 * 3600;
            // 500 × 3600 = 1800000 samples (one hour at 500 Hz) in windows of 10000 samples (20
            // s), which is 180 windows.
            Session.Input.DataSources[0].DeployMatrixWindow(500 * 20, true);

            // Hорм.1
            Session.View = new ViewComposite();
            // FP1 is paired with each of ten references, from the montage UIDs through F3 and F4;
            // FP2 below gets the same ten.
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.ANALOG_MONTAGE_Reo, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.ANALOG_MONTAGE_MF, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.Unknown_, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.NONE, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.VREF1, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.VREF2, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.NR_O, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.ESS, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.F3, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP1, UID.F4, null));


            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.ANALOG_MONTAGE_Reo, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.ANALOG_MONTAGE_MF, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.Unknown_, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.NONE, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.VREF1, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.VREF2, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.NR_O, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.ESS, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.F3, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.FP2, UID.F4, null));

            // Pairs between electrodes, and F7 and F3 against ESS.
            Session.View.AddChannel(new ViewCompositeChannel(UID.F3, UID.F4, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.Cz, UID.FP1, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.Cz, UID.FP2, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.F7, UID.ESS, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.F3, UID.ESS, null));

            // The first four auxiliary outputs and N, A1 and A2 are each shown against
            // ANALOG_MONTAGE_MF.
            Session.View.AddChannel(new ViewCompositeChannel(UID.__OUT1, UID.ANALOG_MONTAGE_MF, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.__OUT2, UID.ANALOG_MONTAGE_MF, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.__OUT3, UID.ANALOG_MONTAGE_MF, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.__OUT4, UID.ANALOG_MONTAGE_MF, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.N, UID.ANALOG_MONTAGE_MF, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.A1, UID.ANALOG_MONTAGE_MF, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.A2, UID.ANALOG_MONTAGE_MF, null));

            // The ear channels are crossed with the two virtual references: A1 against VREF2 and
            // A2 against VREF1.
            Session.View.AddChannel(new ViewCompositeChannel(UID.A1, UID.VREF2, null));
            Session.View.AddChannel(new ViewCompositeChannel(UID.A2, UID.VREF1, null));

            Session.View.Parameters.Name = "Тестовый монтаж";

            var group = new LeadGroup();
            Session.View.GroupManager.Groups.Add(group);

            

            // ViewOriginal keeps a separate clone of the view as built.
            Session.ViewOriginal = (ViewComposite)Session.View.Clone();

            // The shared document is saved once for each session and once more by the caller after
            // all sessions.
            doc_file.AddSession(Session);

            doc_file.SaveDocument();
            int ReconcilePackageSize = 600;// w-h/6

            // Reconciliation comes before the sample loop, as in the other generators.
            doc_file.ReconcileBinaries(Session, ReconcilePackageSize, true);
             

            // Only this session's own data sources are filled; earlier sessions in the document
            // are left as they are.
            foreach (var datasource in Session.Input.DataSources)
            {
                //Cicl Mastrix (Make data)
                var datasource_task = new DataSource(datasource);
                datasource_task.DeployMatrixWindow();

                long CircleIndex = (datasource_task.TotalExpandedSampleCount / datasource_task.WindowSamples);
                var fore = new Ralvidor.Essentials.SignalGenerator(datasource.SamplingFrequency);
                foreach (InputCompositeChannel akt_chan in Session.Input.Channels)
                {
                    var ElectrodeNumber = (int)akt_chan.UID;
                    var ChanFactor = 50f / akt_chan.UnitsPerSample;
                    var offset = akt_chan.CalOffset;
                    switch (akt_chan.UID)
                    {
                        // The ear and N channels get their own SinusNegativeTwo waves at distinct
                        // frequencies so they can be told apart.
                        case UID.A1: fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusNegativeTwo, 1.03, ChanFactor, offset); break;
                        case UID.A2: fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusNegativeTwo, 9.7, ChanFactor, offset); break;
                        case UID.N: fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusNegativeTwo, 5.17, ChanFactor, offset); break;
                        case UID.__OUT1:
                        case UID.__OUT2:
                        case UID.__OUT3:
                        case UID.__OUT4:
                        case UID.__OUT5:
                        case UID.__OUT6:
                        case UID.__OUT7:
                        case UID.__OUT8:
                            // Auxiliary output frequency is twice the amount by which the UID's
                            // integer value exceeds 500.
                            var Freq = (int)akt_chan.UID - 500.0;
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, 2.0 * Freq, ChanFactor, offset);
                            break;
                        default:
                            // Other channels get a slow sine from their UID value: a UID whose
                            // integer value is 100 gets 100 / 250 + 0.01 = 0.41 Hz.
                            var Freq2 = ElectrodeNumber / 250.0 + 0.01;
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, Freq2, ChanFactor, offset);
                            break;
                        // The Stat case after default is still matched first, since case order
                        // does not affect a C# switch; Stat is registered as silence.
                        case UID.Stat:
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.Silence, 0.0, 0.0, 0.0); 
                            break;//Status сам заполняется
                    }
                    //addParameter для каждой лини, чтобы имелся источник для wafemaker


                }



                // In MONO mode, A1 and A2 get a second set of parameters at a fixed amplitude of
                // 1000, alongside those added in the channel loop above.
                if (RefMode == ReferentOperationMode.MONO)//если указан режим монополярной ссылки
                {
                    fore.AddSignalParameters(UID.A1, SignalForm.SinusNegativeTwo, 0.81, 1000, 0.0);
                    fore.AddSignalParameters(UID.A2, SignalForm.SinusNegativeTwo, 6.87, 1000, 0.0);
                }

                // Unknown_ gets a 33 Hz sine at amplitude 1000; the view uses Unknown_ as a
                // reference for FP1 and FP2.
                fore.AddSignalParameters(UID.Unknown_, SignalForm.SinusPositiveOne, 33.0, 1000, 0.0);
                //Заполняем релизеры pearsonee'ом
                long AktIndex = 0;
                do
                {
                    long akt_nature_window_count = datasource_task.WindowSamples;
                    if (datasource_task.TotalExpandedSampleCount - AktIndex < datasource_task.WindowSamples)
                    {
                        akt_nature_window_count = datasource_task.TotalExpandedSampleCount - AktIndex;
                    }

                    var matrix_int = datasource.AccessMatrix() as CyclicDataMatrix<int>;
                    var matrix_short = datasource.AccessMatrix() as CyclicDataMatrix<short>;

                    fore.Generate((int)akt_nature_window_count);
                    for (var i = 0; i < datasource.Lines; i++)
                    {
                        var akt_chan = (InputCompositeChannel)Session.Input.GetChannelByIndex(i);

                        var chan_uid = akt_chan.UID;
                        var ElectrodeNumber = (int)chan_uid;
                        // This loop passes the resource's emitter electrode list to GetRefModeUID,
                        // where the other generators pass null.
                        var refuid = fore.GetRefModeUID(Resource.EmitterFactory.ElectrodeList, akt_chan.RefMode, UseLogical);// AS
                        var dat = fore.GetData_(chan_uid, refuid, akt_chan.Align);
                        if (dat != null)
                        {
                            if (matrix_int != null)
                            {
                                for (var j = 0; j < akt_nature_window_count; ++j)
                                {
                                    matrix_int.data[(j) * datasource.Lines + i] = (int)dat[j];
                                }
                            }
                            if (matrix_short != null)
                            {
                                for (var j = 0; j < akt_nature_window_count; ++j)
                                {
                                    matrix_short.data[(j) * datasource.Lines + i] = (short)dat[j];
                                }
                            }
                        }
                        

                    }

                    var DataFilename = Session.GetBinaryFileName(datasource);
                    var Buffer = datasource.GetByteArray();
                    // The written byte count follows the filled window, so the shorter last window
                    // writes less.
                    doc_file.WriteToBinary(datasource, Buffer, (int)(akt_nature_window_count * datasource.Lines * datasource.BytesPerSample));
                    // Advances by a full window; with 1800000 samples and windows of 10000, every
                    // window is full.
                    AktIndex += datasource_task.WindowSamples;
                }
                while (AktIndex < datasource_task.TotalExpandedSampleCount)

                    ;

            }

        }
        
        /// <summary>
        /// Same session splitting as the free generator, but on 'm': "ms70mc98" gives "ms70" (MONO,
        /// version 70) as SessionN1 and "mc98" (CR_Cz, version 98) as SessionN2.
        /// </summary>
        public static void GenerateMontageTestGARLARADocument(string FullPathFileName, string NewDocumentDescription)
        {
            var garlara = new GARLARADocument();
            garlara.CreateDocument(FullPathFileName);            
            
            var PatInfo = GetStandardPatientData();
            garlara.SetPatientInformation(PatInfo);
            
            var sesssions=NewDocumentDescription.Split('m');
            for(var i=0;i<sesssions.Length;i++)
            {
                if(!string.IsNullOrWhiteSpace(sesssions[i]))
                {
                    var s = string.Format("m{0}", sesssions[i]);
                    GenerateMontageTestGARLARADocumentSession (garlara,s,i );
                }

            }
            garlara.SaveDocument();
            garlara.CloseDocument();
            garlara = null;
        }

        /// <summary>
        /// Adds one session of distinct waveforms per electrode without random calibration, with a
        /// view built around OUT1, OUT2, OUT3 and OUT10 for testing montages.
        /// </summary>
        public static void GenerateMontageTestGARLARADocumentSession(GARLARADocument doc_file, string NewDocumentDescription,int SessionIndex)
        {
            var Session = new Session();
            Session.Name=string.Format("SessionN{0}",SessionIndex);
            var Info = new SessionInformation();
            Info.RegisterDateTime = DateTime.Parse("2004-10-12T07:14:00");
            Info.SetStartDateTime(DateTime.Parse("2008-05-27T07:14:52"));
            Info.StopDateTime = DateTime.Parse("2011-04-13T22:10:32");
            Session.Info = Info;

            var vendorid = VendorID.RALVIDOR_UNKNOWN;
            var version = GetVersion(NewDocumentDescription, ref vendorid);
            
            if (version == 0)
            {
                version = 70;
            }
            var Resource = new Resource_EEG(vendorid, version, "");

            Session.HardwareInfo = new List<HardwareInformation>();
            var HardwareInfo = new HardwareInformation();
            HardwareInfo.HardwareClass = HardwareClassID.Basic;
            HardwareInfo.Name = Resource.GetDeviceName();

            HardwareInfo.SetParameters(vendorid, version, Resource.ValidateSerialNumber("000"), null);

            Session.AddHardwareInfo(HardwareInfo);

            var RefMode = GetReferentOperationMode(NewDocumentDescription);
            var SamplingFrequency = 500;
            // Random calibration is off, so every channel has unit gain and zero offset, and the
            // signals below also use offset 0.
            Session.Input = GetStandardInput(Resource, RefMode, SamplingFrequency, false);
            
            //Позволяет убедиться, что циклической матрицей можно управлять.
            Session.Input.DataSources[0].TotalExpandedSampleCount = 150000;
            // 150000 samples in windows of 1000, which is 150 windows.
            Session.Input.DataSources[0].DeployMatrixWindow(1000, true);

            Session.View = new ViewComposite();
            
               // el1 and el2 are each paired with the same eight references below and then with
               // each other.
               var el1 = UID.OUT1;
               var el2 = UID.OUT2;


                Session.View.AddChannel(new ViewCompositeChannel(el1, UID.OUT3, null));
                Session.View.AddChannel(new ViewCompositeChannel(el1, UID.ANALOG_MONTAGE_MF, null));
                Session.View.AddChannel(new ViewCompositeChannel(el1, UID.Unknown_, null));
                Session.View.AddChannel(new ViewCompositeChannel(el1, UID.NONE, null));
                Session.View.AddChannel(new ViewCompositeChannel(el1, UID.VREF1, null));
                Session.View.AddChannel(new ViewCompositeChannel(el1, UID.VREF2, null));
                Session.View.AddChannel(new ViewCompositeChannel(el1, UID.NR_O, null));
                Session.View.AddChannel(new ViewCompositeChannel(el1, UID.ESS, null));

                Session.View.AddChannel(new ViewCompositeChannel(el2, UID.OUT3, null));
                Session.View.AddChannel(new ViewCompositeChannel(el2, UID.ANALOG_MONTAGE_MF, null));
                Session.View.AddChannel(new ViewCompositeChannel(el2, UID.Unknown_, null));
                Session.View.AddChannel(new ViewCompositeChannel(el2, UID.NONE, null));
                Session.View.AddChannel(new ViewCompositeChannel(el2, UID.VREF1, null));
                Session.View.AddChannel(new ViewCompositeChannel(el2, UID.VREF2, null));
                Session.View.AddChannel(new ViewCompositeChannel(el2, UID.NR_O, null));
                Session.View.AddChannel(new ViewCompositeChannel(el2, UID.ESS, null));

                // OUT3 and OUT10 are shown against the montage reference and against each other.
                Session.View.AddChannel(new ViewCompositeChannel(UID.OUT3, UID.ANALOG_MONTAGE_MF, null));
                Session.View.AddChannel(new ViewCompositeChannel(UID.OUT10, UID.ANALOG_MONTAGE_MF, null));

                Session.View.AddChannel(new ViewCompositeChannel(UID.OUT10, UID.OUT3, null));

                Session.View.AddChannel(new ViewCompositeChannel(el1, el2, null));
                
                // The ear channels close the view, both against ANALOG_MONTAGE_MF.
                Session.View.AddChannel(new ViewCompositeChannel(UID.A1, UID.ANALOG_MONTAGE_MF, null));
                Session.View.AddChannel(new ViewCompositeChannel(UID.A2, UID.ANALOG_MONTAGE_MF, null));
            
            Session.View.Parameters.Name = "Тестовый монтаж";

            var group = new LeadGroup();
            Session.View.GroupManager.Groups.Add(group);

            Session.ViewOriginal = (ViewComposite)Session.View.Clone();

            doc_file.AddSession(Session);

            doc_file.SaveDocument();
            int ReconcilePackageSize = 600;// w-h/6

            doc_file.ReconcileBinaries(Session, ReconcilePackageSize, true);
             

            foreach (var datasource in Session.Input.DataSources)
            {
                //Cicl Mastrix (Make data)
                var datasource_task = new DataSource(datasource);
                datasource_task.DeployMatrixWindow();

                long CircleIndex = (datasource_task.TotalExpandedSampleCount / datasource_task.WindowSamples);
                var fore = new Ralvidor.Essentials.SignalGenerator(datasource.SamplingFrequency);
                foreach (InputCompositeChannel akt_chan in Session.Input.Channels)
                {
                    var ElectrodeNumber = (int)akt_chan.UID;
                    var ChanFactor = 50f / akt_chan.UnitsPerSample;
                    // The signal offset is fixed at 0 here, unlike the free generator, which
                    // passes each channel's CalOffset.
                    var offset = 0.0;
                    switch (akt_chan.UID)
                    {
                        case UID.N: fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusNegativeTwo, 2.3, ChanFactor, offset); break;
                        case UID.A1: fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusNegativeTwo, 1.7, ChanFactor, offset); break;
                        case UID.A2: fore.AddSignalParameters(akt_chan.UID, SignalForm.SawtoothNegative, 4.7, ChanFactor, offset); break;
                        // FP1 and OUT1 share one setting, as do FP2 and OUT2, so a channel gets
                        // the same wave whichever of the two UIDs it carries.
                        case UID.FP1:
                        case UID.OUT1:
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.RectangleMaxThree, 0.47, ChanFactor, offset); 
                            break;
                        case UID.OUT3:
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusNegativeTwo, 5.0, ChanFactor, offset); 
                            break;
                        case UID.OUT10:
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.Rectangle, 0.47, ChanFactor, offset); 
                            break;
                        case UID.FP2:
                        case UID.OUT2:
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.RectangleMaxThree, 0.83, ChanFactor, offset); 
                            break;
                        case UID.F7:
                            // F7 and F3 get slow rectangles with close frequencies: periods of
                            // about 25.6 s and 26.9 s drift apart over the session.
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.RectangleMaxThree, 0.03912, ChanFactor, offset); 
                            break;
                        case UID.F3:
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.RectangleMaxThree, 0.03712, ChanFactor, offset); 
                            break;
                        case UID.Cz:
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.RectangleMaxThree, 5.0, ChanFactor, offset); 
                            break;
                        // Oz and FPz get sines only 0.3 Hz apart, 10.2 Hz and 10.5 Hz.
                        case UID.Oz://Sinus positive
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, 10.2, ChanFactor, offset); 
                            break;
                        case UID.FPz://Sinus positive
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, 10.5, ChanFactor, offset); 
                            break;
                        case UID.__OUT1:
                        case UID.__OUT2:
                        case UID.__OUT3:
                        case UID.__OUT4:
                        case UID.__OUT5:
                        case UID.__OUT6:
                        case UID.__OUT7:
                        case UID.__OUT8:
                            // Same auxiliary-output rule as the free generator: twice the UID's
                            // excess over 500.
                            var Freq = (int)akt_chan.UID - 500.0;
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, 2.0 * Freq, ChanFactor, offset);
                            break;
                        default:
                            // Same default rule as the free generator: UID value / 250 + 0.01 Hz.
                            var Freq2 = ElectrodeNumber / 250.0 + 0.01;
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.SinusPositiveOne, Freq2, ChanFactor, offset);
                            break;

                        case UID.Stat:
                            fore.AddSignalParameters(akt_chan.UID, SignalForm.Silence, 0.0, 0.0, 0.0); 
                            break;//Status сам заполняется
                    }
                }

                // Unknown_ gets a 33 Hz sine at amplitude 1000, the same as in the free generator.
                fore.AddSignalParameters(UID.Unknown_, SignalForm.SinusPositiveOne, 33.0, 1000, 0.0);
                //Заполняем релизеры pearsonee'ом
                long AktIndex = 0;
                do
                {
                    long akt_nature_window_count = datasource_task.WindowSamples;
                    if (datasource_task.TotalExpandedSampleCount - AktIndex < datasource_task.WindowSamples)
                    {
                        akt_nature_window_count = datasource_task.TotalExpandedSampleCount - AktIndex;
                    }

                    var matrix_int = datasource.AccessMatrix() as CyclicDataMatrix<int>;
                    var matrix_short = datasource.AccessMatrix() as CyclicDataMatrix<short>;

                    fore.Generate((int)akt_nature_window_count);
                    for (var i = 0; i < datasource.Lines; i++)
                    {
                        var akt_chan = (InputCompositeChannel)Session.Input.GetChannelByIndex(i);

                        var chan_uid = akt_chan.UID;
                        var ElectrodeNumber = (int)chan_uid;
                        // The electrode list argument is null here, as in the multi-frequency and
                        // test loops.
                        var refuid = fore.GetRefModeUID(null, akt_chan.RefMode, UseLogical);// AS
                        var dat = fore.GetData_(chan_uid, refuid, akt_chan.Align);
                        if (dat != null)
                        {
                            if (matrix_int != null)
                            {
                                for (var j = 0; j < akt_nature_window_count; ++j)
                                {
                                    matrix_int.data[(j) * datasource.Lines + i] = (int)dat[j];
                                }
                            }
                            if (matrix_short != null)
                            {
                                for (var j = 0; j < akt_nature_window_count; ++j)
                                {
                                    matrix_short.data[(j) * datasource.Lines + i] = (short)dat[j];
                                }
                            }
                        }
                        

                    }

                    var DataFilename = Session.GetBinaryFileName(datasource);
                    var Buffer = datasource.GetByteArray();
                    // Each window's written bytes follow the filled count × lines × bytes per
                    // sample.
                    doc_file.WriteToBinary(datasource, Buffer, (int)(akt_nature_window_count * datasource.Lines * datasource.BytesPerSample));
                    AktIndex += datasource_task.WindowSamples;
                }
                // The loop ends once the index passes the 150000 total, after 150 full windows.
                while (AktIndex < datasource_task.TotalExpandedSampleCount)

                    ;

            }

        }

    }


}
