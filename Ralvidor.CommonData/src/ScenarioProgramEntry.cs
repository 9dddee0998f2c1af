using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A step of a scenario: the occurrence marked when it starts, its duration in seconds
    /// (0 = until the user goes on), the command it runs, and while the scenario runs its state
    /// and progress.
    /// </summary>
    [Serializable]
    public class ScenarioProgramEntry : ICloneable
    {
        [XmlAttribute]
        public bool Enabled;

        [XmlAttribute]
        public int Duration;

        public OccurrenceTemplate Template;

        [XmlAttribute]
        public string Name;

        /// <summary>The message shown to the operator before the step starts.</summary>
        [XmlAttribute]
        public string Description;

        /// <summary>The step's command ("Probe", "FlashStim", "BFB") and its argument.</summary>
        [XmlAttribute]
        public string Command;

        [XmlAttribute]
        public string CommandParam;

        [XmlAttribute]
        public ScenarionAction ScAction;

        [XmlAttribute]
        public bool BeepOnEnd;

        /// <summary>Number of the step as listed, from 1.</summary>
        [XmlIgnore]
        public int Index;

        [XmlIgnore]
        public ScenarionEntryState State;

        /// <summary>Percent done; -1 while not started.</summary>
        [XmlIgnore]
        public int Progress = -1;

        [XmlIgnore]
        public long ellapsedMilliseconds;

        /// <summary>The biofeedback success of the step in percent; -1 while none.</summary>
        [XmlIgnore]
        public double SuccessSuccessPercent = -1;

        /// <summary>The step as listed: its name, and its success once it has one.</summary>
        public string GetDisplayedText()
        {
            string text = string.IsNullOrEmpty(Name) ? (Template != null ? Template.Text : "") : Name;
            if (SuccessSuccessPercent >= 0)
                text = string.Format("{0} ({1:0}%)", text, SuccessSuccessPercent);
            return text;
        }

        public object Clone()
        {
            ScenarioProgramEntry result = (ScenarioProgramEntry)MemberwiseClone();
            if (Template != null) result.Template = (OccurrenceTemplate)Template.Clone();
            return result;
        }
    }
}
