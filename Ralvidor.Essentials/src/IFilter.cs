/*
 * Sample filter contract: Compute with a frequency, Apply per Single sample, history as Double
 * arrays.
 */
using System;


namespace Ralvidor.Essentials {
	public interface IFilter {
		void Compute(Double Freq);
		Single Apply(Single data);
		Boolean SetState(FilterState state);
		Boolean IsFrustrated();
		void SetHistoryData(Double[] data);
		Double[] GetHistoryData();
	};
}
