/*
 * Holds the biofeedback calculation settings that XmlSerializer reads and writes, plus display
 * constants and per-stage occurrence templates that stay out of the XML. Validate repairs a loaded
 * instance: it builds the four stage templates, replaces the tracking list with defaults when it
 * is empty or has an invalid entry, clamps the calibration length, and fills in a zero artifact
 * threshold and a missing Adjust block. SetDefaults resets the main values outright. Clone copies
 * BFB_Parameters and the tracking list, and GetClonedParamList also gives callers copies of the
 * tracking list, optionally filtered by flag.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.Essentials;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Ralvidor.Parameters
{
    /// <summary>
    /// XmlSerializer writes this type under the name BioFeedbackPar, not the class name.
    /// </summary>
    [XmlType("BioFeedbackPar")]
    public class BioFeedbackCalcParameters : CalcParametersBase
    {
        /// <summary>
        /// конфигурация контролов и настроек для окна Параметров
        /// </summary>
        [XmlIgnore]
        public BiofeedbackParameters BFB_Parameters;

        /// <summary>
        /// -- цвета для типов отображения в окне презентации
        /// </summary>
        [XmlIgnore]		
		public const uint ProcessedColor = 0xFF448a66;
        /// <summary>
        /// XmlSerializer skips const fields, so these colours are fixed in code and never come from
        /// the file; SetDefaultTrackingParams uses the raw, edge, processed, tendency and
        /// calibration-bound colours.
        /// </summary>
        public const uint ProcessedColor2 = 0xFF448a66;
        public const uint EdgeColor = 0xFF0000cf;
        public const uint RawColor = 0xFFbbbbbb;
        public const uint TendencyColor = 0xFFcf5555;
        public const uint CalibrationBoundColor = 0xFFaa00aa;

        /// <summary>
        /// параметры для отображения в окне презентации - отображаемые кривые, их цвет и прочее
        /// </summary>
        [XmlElement(ElementName = "TrackingParam")]
        public List<BFBTrackingParam> TrackingParamList;

        /// <summary>
        /// These four cached templates are not serialized, so they are null after loading until
        /// Validate or GetStageOccurrenceTemplate_ creates them.
        /// </summary>
        [XmlIgnore]
        public OccurrenceTemplate _StageOccurrenceTemplateCalibrating;
        [XmlIgnore]
        public OccurrenceTemplate _StageOccurrenceTemplateTraining;
        [XmlIgnore]
        public OccurrenceTemplate _StageOccurrenceTemplateResting;
        [XmlIgnore]
        public OccurrenceTemplate _StageOccurrenceTemplateStop;

        /// <summary>
        /// цветовые константы для маркировки стадий - эти константы используются только для стадий загрузки данных из файла
        /// </summary>
        public const uint ColorTraining = 0xFF9292ee;
        /// <summary>
        /// CreateTemplate uses these as the back colour of the matching stage template.
        /// </summary>
        public const uint ColorResting = 0xFFee9292;
        public const uint ColorCalibrating = 0xFF92ee92;
        public const uint ColorStopped = 0xFF929292;
            

        /// <summary>
        /// пороговые значения и  настройки самонастройки обратной связи
        /// </summary>
        [XmlElement]
        public BiofeedbackAdjustParameters Adjust;

        /// <summary>
        /// установка порога для фильтрации артефактов
        /// </summary>
        [XmlIgnore]
        private const double ArtifactAmplitudeEdgeValueDefault = 2000;

        /// <summary>
        /// There is no initializer, so this is 0 on a new or loaded object without the attribute;
        /// Validate and SetDefaults then set it to 2000.
        /// </summary>
        [XmlAttribute(AttributeName = "ArtifactAmp")]
        public double ArtifactAmplitudeEdgeValue;

        /// <summary>
        /// XmlSerializer only assigns attributes it finds, so a file without CalibrationKeep leaves
        /// this at true.
        /// </summary>
        [XmlAttribute(AttributeName = "CalibrationKeep")]
        public bool UsePreviousCalibration = true;

        /// <summary>
        /// The initializer gives 60, SetDefaults gives 120, and Validate keeps any value within 10
        /// to 300.
        /// </summary>
        [XmlAttribute(AttributeName = "CalLengthSeconds")]
        public int CalibrationArrayLength_TotalSeconds = 60;

        /// <summary>
        /// имя файла с сохранёнными параметрами для адаптера компактного презентера
        /// </summary>
        [XmlAttribute("PresenterFileName")]
        public string PresenterCompactFileName;

        /// <summary>
        /// имя файла со протоколом обучения (он хранит текущий уровень, сложность, и т.д.)
        /// </summary>
        [XmlAttribute(AttributeName = "Protocol")]
        public string BioProtocolFilename;

        /// <summary>
        /// имя выбранного сценария
        /// </summary>
        [XmlAttribute("Scenario")]
        public string ActiveScenario = "Manual";

        /// <summary>
        /// множитель Гипер для биообратной связи
        /// </summary>
        [XmlAttribute(AttributeName = "HyperMultiplier")]
        public int StandAloneTopMultiplier = 1000;

        /// <summary>
        /// This is not serialized, so every loaded instance starts with ArdsHumAsm.
        /// </summary>
        [XmlIgnore]
        public ChannelAppointmentMode AppointmentMode = ChannelAppointmentMode.ArdsHumAsm;

        /// <summary>
        /// The constructor sets no tracking list or Adjust block; they stay null until
        /// deserialization, SetDefaults or Validate fills them.
        /// </summary>
        public BioFeedbackCalcParameters()
            : base()
        {
        }

        public void SetDefaultTrackingParams()
        {
            // This discards any existing list, custom entries included, and builds seven entries
            // in a fixed order. Only RawValue and ProcessedValue carry SlidingConsideringEnabled,
            // which GetClonedParamList filters on.
            TrackingParamList = new List<BFBTrackingParam>();
            BFBTrackingParam param1 = new BFBTrackingParam(BFBTrackingType.RawValue, RawColor,
                BFBTrackingParamFlags.Visible | BFBTrackingParamFlags.SlidingConsideringEnabled | BFBTrackingParamFlags.ShowInMainGraph | BFBTrackingParamFlags.ShowInPresenterGraph);
            TrackingParamList.Add(param1);

            BFBTrackingParam param6 = new BFBTrackingParam(BFBTrackingType.Edge, EdgeColor,
                BFBTrackingParamFlags.Visible | BFBTrackingParamFlags.ShowInMainGraph | BFBTrackingParamFlags.ShowInPresenterLegend);
            TrackingParamList.Add(param6);


            BFBTrackingParam param2 = new BFBTrackingParam(BFBTrackingType.ProcessedValue, ProcessedColor,
                BFBTrackingParamFlags.Visible | BFBTrackingParamFlags.SlidingConsideringEnabled | BFBTrackingParamFlags.ShowInMainGraph);
            TrackingParamList.Add(param2);

            BFBTrackingParam param3 = new BFBTrackingParam(BFBTrackingType.ProcessedValueBorderLine, 5, ProcessedColor,
                BFBTrackingParamFlags.Visible  | BFBTrackingParamFlags.ShowInMainGraph | BFBTrackingParamFlags.ShowInPresenterLegend);
            TrackingParamList.Add(param3);


            BFBTrackingParam param4 = new BFBTrackingParam(BFBTrackingType.InterpolationCurve, 0.5f, TendencyColor,
                BFBTrackingParamFlags.Visible  | BFBTrackingParamFlags.ShowInMainGraph | BFBTrackingParamFlags.ShowInPresenterLegend);
            TrackingParamList.Add(param4);


            BFBTrackingParam param11 = new BFBTrackingParam(BFBTrackingType.CalibrationBound1, 0.5f, CalibrationBoundColor,
                BFBTrackingParamFlags.Visible | BFBTrackingParamFlags.ShowInMainGraph | BFBTrackingParamFlags.ShowInPresenterLegend);
            TrackingParamList.Add(param11);


            BFBTrackingParam param12 = new BFBTrackingParam(BFBTrackingType.CalibrationBound2, 0.5f, CalibrationBoundColor,
                BFBTrackingParamFlags.Visible | BFBTrackingParamFlags.ShowInMainGraph | BFBTrackingParamFlags.ShowInPresenterLegend);
            TrackingParamList.Add(param12);
        }

        /// <summary>
        /// This returns copies, so callers can change the entries without touching the stored list.
        /// </summary>
        public List<BFBTrackingParam> GetTrackingParamList(bool ProcessAll)
        {
            return GetClonedParamList(this.TrackingParamList, ProcessAll);
        }
        
        public static List<BFBTrackingParam> GetClonedParamList(List<BFBTrackingParam> sourceList, bool ProcessAll)
        {
            // A null source gives null, not an empty list, so Clone keeps a missing list missing.
            if (sourceList != null)
            {
                List<BFBTrackingParam> newList = new List<BFBTrackingParam>();
                foreach (BFBTrackingParam bfbt in sourceList)
                {
                    // With ProcessAll false, entries flagged SlidingConsideringEnabled are
                    // dropped. For the default list this keeps 5 of 7: Edge, the border line, the
                    // interpolation curve and both calibration bounds.
                    if (ProcessAll || (bfbt.Flags & BFBTrackingParamFlags.SlidingConsideringEnabled) == 0)
                    {
                        newList.Add(bfbt.Clone() as BFBTrackingParam);
                    }
                }

                return newList;
            }

            return null;
        }

        /// <summary>
        /// Builds a stage marker with black text and a frame colour from
        /// GraphicUtility.GetDissolveColor of the back colour and black with 50. The same text is
        /// both the display text and the library item name, which is reached through the
        /// LibraryItem cast.
        /// </summary>
        private OccurrenceTemplate CreateTemplate(string Text, uint color)
        {
            OccurrenceTemplate ot = new OccurrenceTemplate();
            ot.BackColor = color;
            ot.TextColor = 0xFF000000;
            ot.FrameColor = GraphicUtility.GetDissolveColor(color, 0xFF000000, 50);
            ot.DispStyle = OccurrenceDisplayStyle.Filled | OccurrenceDisplayStyle.FramedDepended | OccurrenceDisplayStyle.ShowText;
            ot.GlobalType = GlobalOccurrenceType.Invisble;
            ((LibraryItem)ot).Parameters.Name = ot.Text = Text;
            ot.BioFeedbackModeRestriction = true;

            return ot;
        }

        /// <summary>
        /// Asking for every stage once leaves all four template fields set.
        /// </summary>
        private void CheckDefaultOccurrenceTemplates()
        {
            GetStageOccurrenceTemplate_(FeedbackProcessStageType.Training);
            GetStageOccurrenceTemplate_(FeedbackProcessStageType.Resting);
            GetStageOccurrenceTemplate_(FeedbackProcessStageType.Calibration);
            GetStageOccurrenceTemplate_(FeedbackProcessStageType.Stop);
        }

        /// <summary>
        /// Each template is created on the first request and then cached, so later calls return the
        /// same instance and changes made through it stay in this object.
        /// </summary>
        public OccurrenceTemplate GetStageOccurrenceTemplate_(FeedbackProcessStageType stageType)
        {
            switch (stageType)
            {
                case FeedbackProcessStageType.Training:
                    {
                        if (_StageOccurrenceTemplateTraining == null)
                        {
                            _StageOccurrenceTemplateTraining = CreateTemplate("-training", ColorTraining);                            
                        }
                        return this._StageOccurrenceTemplateTraining;
                    }
                case FeedbackProcessStageType.Resting:
                    {
                        if (_StageOccurrenceTemplateResting == null)
                        {
                            _StageOccurrenceTemplateResting = CreateTemplate("-resting", ColorResting);
                        }
                        return _StageOccurrenceTemplateResting;
                    }
                case FeedbackProcessStageType.Calibration:
                    {
                        if (_StageOccurrenceTemplateCalibrating == null)
                        {
                            _StageOccurrenceTemplateCalibrating = CreateTemplate("-calibrate", ColorCalibrating);
                        }
                        return this._StageOccurrenceTemplateCalibrating;
                    }
                case FeedbackProcessStageType.Stop:
                // Any stage value not matched above shares the Stop template.
                default:
                    {
                        if (_StageOccurrenceTemplateStop == null)
                        {
                            _StageOccurrenceTemplateStop = CreateTemplate("-stop", ColorStopped);
                        }
                        return _StageOccurrenceTemplateStop;
                    }
            }
        }

        /// <summary>
        /// The order matters. Templates and the tracking list are repaired before the scalar
        /// values, and Adjust is created if needed before its own Validate runs.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            CheckDefaultOccurrenceTemplates();
            // The flag starts false, so a null or empty list also leads to the defaults.
            bool okValidate = false;
            if (TrackingParamList != null && TrackingParamList.Count > 0)
            {
                //если хоть одного параметра не нашлось - установить наборы параметров по умолчанию
                okValidate = true;
                foreach (BFBTrackingParam ft in this.TrackingParamList)
                {
                    if (!ft.Validate())
                    {
                        // One failing entry is enough to replace the whole list, valid entries
                        // included.
                        okValidate = false;
                        break;
                    }
                }

            }

            if (!okValidate)
            {
                SetDefaultTrackingParams();
            }

            // Lengths below 10 seconds become 10 seconds and anything above 300 is capped at 300.
            // For example, 0 becomes 10, 600 becomes 300, and 120 is kept as it is.
            if (this.CalibrationArrayLength_TotalSeconds < 10)
            {
                this.CalibrationArrayLength_TotalSeconds = 10;
            }
            else if (this.CalibrationArrayLength_TotalSeconds > 300)
            {
                this.CalibrationArrayLength_TotalSeconds = 300;
            }

            // Only exactly zero counts as unset. A negative threshold is kept as it is.
            if (ArtifactAmplitudeEdgeValue == 0)
            {
                ArtifactAmplitudeEdgeValue = ArtifactAmplitudeEdgeValueDefault;
            }

            if (Adjust == null)
            {
                // A newly created Adjust block goes through its Validate here, not SetDefaults,
                // unlike in SetDefaults below.
                Adjust = new BiofeedbackAdjustParameters();
            }
            Adjust.Validate();
        }

        /// <summary>
        /// This resets the calibration length, artifact threshold, tracking list and Adjust values.
        /// UsePreviousCalibration, the file names, the scenario, the multiplier and the stage
        /// templates keep their current values.
        /// </summary>
        public override void SetDefaults()
        {
            this.CalibrationArrayLength_TotalSeconds = 120;
            this.ArtifactAmplitudeEdgeValue = ArtifactAmplitudeEdgeValueDefault;
            SetDefaultTrackingParams();
            
            if (this.Adjust == null)
            {
                // An existing Adjust instance is reused and reset, not replaced.
                this.Adjust = new BiofeedbackAdjustParameters();
            }
            this.Adjust.SetDefaults();
        }

        public override object Clone()
        {
            // Only BFB_Parameters and TrackingParamList get new copies below. Every other field
            // keeps whatever base.Clone gave the copy.
            BioFeedbackCalcParameters res = base.Clone() as BioFeedbackCalcParameters;

            if (BFB_Parameters != null)
            {
                res.BFB_Parameters = BFB_Parameters.Clone() as BiofeedbackParameters;
            }
            else
            {
                // Setting null here makes sure the copy cannot keep a reference that base.Clone
                // carried over.
                res.BFB_Parameters = null;
            }

            // ProcessAll is true, so every entry is copied whatever its flags.
            res.TrackingParamList = BioFeedbackCalcParameters.GetClonedParamList(this.TrackingParamList, true);

            return res;
        }
    }
}
