using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A biofeedback protocol: the tests a session runs; kept in the protocol library.
    /// </summary>
    [Serializable]
    public class BioProtocol : LibraryItem
    {
        [XmlElement("Test")]
        public List<BioProtocolTest> TestList;

        /// <summary>The test of that index; with Create the missing tests up to it are added.</summary>
        public BioProtocolTest GetTest(int TestIndex, bool Create)
        {
            if (TestIndex < 0)
                return null;
            if (TestList == null)
                TestList = new List<BioProtocolTest>();
            while (Create && TestList.Count <= TestIndex)
                TestList.Add(new BioProtocolTest());
            return (TestIndex < TestList.Count) ? TestList[TestIndex] : null;
        }

        /// <summary>The formula of the test; with Create an empty one is given to a test without one.</summary>
        public BioTestFormula GetFormula(int TestIndex, bool Create)
        {
            BioProtocolTest test = GetTest(TestIndex, Create);
            if (test == null)
                return null;
            if (test.Formula == null && Create)
                test.Formula = new BioTestFormula();
            return test.Formula;
        }

        public int GetSmoothFactor(int TestIndex, bool Create)
        {
            BioProtocolTest test = GetTest(TestIndex, Create);
            return (test == null) ? 0 : test.SmoothFactor;
        }

        public void SetSmoothFactor(int TestIndex, bool Create, int SmoothFactor)
        {
            BioProtocolTest test = GetTest(TestIndex, Create);
            if (test != null)
                test.SmoothFactor = SmoothFactor;
        }

        public BioTrackingMode GetTrackingMode(int TestIndex, bool Create)
        {
            BioProtocolTest test = GetTest(TestIndex, Create);
            return (test == null) ? BioTrackingMode.ABOVE : test.TrackingMode;
        }

        public void SetTrackingMode(int TestIndex, bool Create, BioTrackingMode Mode)
        {
            BioProtocolTest test = GetTest(TestIndex, Create);
            if (test != null)
                test.TrackingMode = Mode;
        }

        /// <summary>Drops from every channel of every test the appointments of another mode than Mode (AddAll stays: it holds in every mode).</summary>
        public void RemoveOtherAppointments(ChannelAppointmentMode Mode)
        {
            if (TestList == null)
                return;
            foreach (BioProtocolTest test in TestList)
                foreach (BioTestChannelConfig config in test.ChannelConfigList)
                    config.chapList.RemoveAll(x => x.Mode != Mode && x.Mode != ChannelAppointmentMode.AddAll);
        }

        /// <summary>
        /// The appointment of that mode of the test's channel ChannelID (-1: its first channel).
        /// </summary>
        public ChannelAppointment GetChannelAppointment(int TestIndex, int ChannelID, ChannelAppointmentMode Mode, bool Create)
        {
            BioProtocolTest test = GetTest(TestIndex, Create);
            if (test == null)
                return null;
            BioTestChannelConfig config = test.GetChannelConfig(ChannelID, Create);
            return (config == null) ? null : config.GetChannelAppointment(Mode, Create);
        }

        /// <summary>With the Name rule, protocols of different names differ.</summary>
        public bool Compare(BioProtocol other, ItemCompareRules rules)
        {
            if (other == null) return false;
            if ((rules & ItemCompareRules.Name) > 0 && Parameters.Name != other.Parameters.Name) return false;
            return true;
        }

        /// <summary>A copy with its own tests.</summary>
        public override object Clone()
        {
            BioProtocol result = (BioProtocol)base.Clone();
            if (TestList != null) result.TestList = TestList.ConvertAll(x => (BioProtocolTest)x.Clone());
            return result;
        }
    }
}
