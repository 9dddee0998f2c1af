/*
 * Base for the filter classes: CreateAllFilters sets ErrorCode to OK and returns false, and
 * DestroyAllFilters does nothing. ErrorCode can be set only here or in derived classes.
 */
using Ralvidor.CommonData;
using Ralvidor.Processing.Advanced.OmniFiltering.Envelope;

namespace Ralvidor.Processing.Advanced.OmniFiltering
{
    class OmniFilteringBase
    {
        public OmniFilteringError ErrorCode { get; protected set; }
        public virtual bool CreateAllFilters(int SamplingFrequency)
        {
            ErrorCode = OmniFilteringError.OK;
            return false;
        }
        public virtual void DestroyAllFilters()
        {
            
        }
    }
}
