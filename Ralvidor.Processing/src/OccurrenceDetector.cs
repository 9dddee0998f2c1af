/*
 * Abstract base for occurrence detectors built on CalculatorBase. The parameterless
 * CreateProcessData and ProcessSegment both return false until a subclass overrides them, and
 * DestroyProcessData only adds an optional console message before calling the base cleanup.
 */
using System;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
    public abstract class OccurrenceDetector : CalculatorBase
    {
        public OccurrenceDetector(Session session, CalcParametersBase Params) : base(session, Params){
        }

        public override bool CreateProcessData()
        {
            return false;
        }

        public override void DestroyProcessData()
        {
            if (ShowMessages)
                System.Console.WriteLine("FibreCalc. DestroyProcessData.");

            base.DestroyProcessData();
        }

        protected override bool ProcessSegment(TickInterval interval)
        {
            return false;
        }
    }
}
