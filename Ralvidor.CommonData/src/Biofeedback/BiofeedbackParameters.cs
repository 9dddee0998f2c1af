using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// Settings of a biofeedback session.
    /// </summary>
    [Serializable]
    public class BiofeedbackParameters : BiofeedbackParametersData, ICloneable
    {
        /// <summary>The lead the device runs biofeedback on, as its session data words last told.</summary>
        public Ralvidor.Essentials.UID PrimaryUID;
        public Ralvidor.Essentials.UID SecondaryUID;
        public int ProbeID = -1;
        private int[] sessionData = new int[3];

        /// <summary>The protocol (tests, formulas, leads) the session trains on.</summary>
        public BioProtocol Protocol;

        /// <summary>The test of the protocol in use.</summary>
        [XmlAttribute]
        public int BioTestIndex;

        public BiofeedbackAdjustParameters Adjust = new BiofeedbackAdjustParameters();

        [XmlElement("Presenter")]
        public List<BioFeedbackPresenterItem> PresenterItemList;

        /// <summary>The text of the protocol's expression, as the feedback manager built it.</summary>
        [XmlIgnore]
        public string ExpressionDescription;

        /// <summary>The last raw and processed feedback values and the stage's success share (-1: none yet).</summary>
        [XmlIgnore]
        public double CurrentRAWValue = -1;

        [XmlIgnore]
        public float CurrentProcessedValue = -1;

        [XmlIgnore]
        public double EdgeSuccessPercent = -1;

        [XmlIgnore]
        public int StageCount
        {
            get { return StageList == null ? 0 : StageList.Count; }
        }

        /// <summary>Takes the lead the feedback runs on from the protocol's test: its channel's appointment.</summary>
        public void UpdateUIDS()
        {
            ChannelAppointment app = Protocol == null ? null : Protocol.GetChannelAppointment(BioTestIndex, -1, 0, false);
            if (app == null) return;
            PrimaryUID = app.FirstUID;
            SecondaryUID = app.SecondUID;
        }

        public void SetCurrentRAWValue(double Value)
        {
            CurrentRAWValue = Value;
        }

        public void SetCurrentProcessedValue(float Value)
        {
            CurrentProcessedValue = Value;
        }

        /// <summary>
        /// Starts a new stage marked by the occurrence ID; the presenter shown is kept once in the
        /// presenter list and the stage refers to it.
        /// </summary>
        public void AddStage(FeedbackProcessStageType StageType, PresenterDescription Presenter, int ID, DateTime ProbeTime)
        {
            if (StageList == null) StageList = new List<BiofeedbackStage>();
            var stage = new BiofeedbackStage { ID = ID, StageType = StageType, ProbeTime = ProbeTime };
            if (Presenter != null)
            {
                if (PresenterItemList == null) PresenterItemList = new List<BioFeedbackPresenterItem>();
                BioFeedbackPresenterItem item = PresenterItemList.Find(x => x.PType == Presenter.PType && x.Name == Presenter.ItemName);
                if (item == null)
                {
                    item = new BioFeedbackPresenterItem { ID = PresenterItemList.Count, PType = Presenter.PType, Name = Presenter.ItemName };
                    PresenterItemList.Add(item);
                }
                stage.PresenterID = item.ID;
            }
            StageList.Add(stage);
        }

        public BioFeedbackPresenterItem GetPresenterItem(int PresenterID)
        {
            return PresenterItemList == null ? null : PresenterItemList.Find(x => x.ID == PresenterID);
        }

        /// <summary>Adds the current values to the running stage's results while its success share is worked out.</summary>
        public void UpdateStageParameters()
        {
            if (StageList == null || StageList.Count == 0 || EdgeSuccessPercent < 0) return;
            float edge = Adjust == null ? 0 : Adjust.ActiveEdgeValue;
            StageList[StageList.Count - 1].AddValue(CurrentProcessedValue, edge, EdgeSuccessPercent);
        }

        public void SetDefaults()
        {
            BioTestIndex = 0;
            Adjust = new BiofeedbackAdjustParameters();
            Adjust.SetDefaults();
            StageList = null;
            PresenterItemList = null;
        }

        public void Validate()
        {
            if (Adjust == null) Adjust = new BiofeedbackAdjustParameters();
            Adjust.Validate();
            if (Protocol == null) Protocol = new BioProtocol();
            if (BioTestIndex < 0) BioTestIndex = 0;
        }

        /// <summary>Keeps one of the three session data words (primary contact, secondary contact, spare).</summary>
        public void SetSessionData(int Value, int Index)
        {
            if (Index >= 0 && Index < sessionData.Length) sessionData[Index] = Value;
        }

        /// <summary>Takes the collected words over; true when the lead or the probe changed.</summary>
        public bool DecodeSessionData(int ProbeID)
        {
            var primary = (Ralvidor.Essentials.UID)sessionData[0];
            var secondary = (Ralvidor.Essentials.UID)sessionData[1];
            bool changed = primary != PrimaryUID || secondary != SecondaryUID || ProbeID != this.ProbeID;
            PrimaryUID = primary;
            SecondaryUID = secondary;
            this.ProbeID = ProbeID;
            return changed;
        }

        public object Clone()
        {
            var clone = (BiofeedbackParameters)MemberwiseClone();
            clone.sessionData = (int[])sessionData.Clone();
            if (Protocol != null) clone.Protocol = (BioProtocol)Protocol.Clone();
            if (Adjust != null) clone.Adjust = (BiofeedbackAdjustParameters)Adjust.Clone();
            if (StageList != null) clone.StageList = StageList.ConvertAll(x => (BiofeedbackStage)x.Clone());
            if (PresenterItemList != null) clone.PresenterItemList = PresenterItemList.ConvertAll(x => (BioFeedbackPresenterItem)x.Clone());
            return clone;
        }
    }
}
