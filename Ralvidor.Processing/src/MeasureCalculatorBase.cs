/*
 * Extends CalculatorBase with two overridable measure-set slots, a master set and an array of
 * active sets. Both are plain stored fields with no checks, and the constructor passes the session
 * and parameters straight to the base.
 */
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;


namespace Ralvidor.Processing
{
    public class MeasureCalculatorBase:
        CalculatorBase
    {
        private Ralvidor.CommonData.MeasureSet _masterMsrSet;
        private Ralvidor.CommonData.MeasureSet[] _activeMsrSet;
        public MeasureCalculatorBase(Session session, CalcParametersBase Params) : base(session, Params){}

        #region Properties
        public virtual MeasureSet MasterMsrSet
        {
            get { return _masterMsrSet;}
            set { _masterMsrSet = value;}
        }

        public virtual MeasureSet[] ActiveMsrSet
        {
            get { return _activeMsrSet; }
            set { _activeMsrSet = value; }
        }
        #endregion
    }
}
