/*
 * Holds the sampling frequency and envelope specification for the envelope classes and gives them
 * overridable Create, ProcessData, FilterData and Destroy steps. Here most of these do nothing:
 * Create reports success and GetCount reports zero.
 */
using Ralvidor.CommonData;

namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    class EnvelopeBase
    {
        protected double SamplingFrequency;
        protected EnvelopeSpecification Spec;
        public EnvelopeBase(EnvelopeSpecification Env_Spec,double SamplingFrequency)
        {
            this.SamplingFrequency = SamplingFrequency;
            this.Spec = Env_Spec;
        }
        virtual public bool Create()
        {
            return true;
        }
        virtual public void Destroy()
        {
           
        }
        virtual public void ProcessData(double[] Data, double[] historyData, long StartTic, long StopTic)
        {

        }
        virtual protected void FilterData(double[] Data, double[] historyData)
        {

        }
       /// <summary>
       /// History length defaults to the specification's order, or to zero when there is no
       /// specification.
       /// </summary>
       virtual public int GetHistorylength()
        {
            if(Spec!=null)
            return Spec.Order;
            return 0;
        }
        virtual public int GetCount()
        {
            return 0;
        }
    }
}
