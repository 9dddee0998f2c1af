/*
 * Event data for one step of a feature scan, optionally naming the restricted feature that step
 * concerns; both values are fixed at construction.
 */
using System;

namespace Ralvidor.EEG9.Protection
{
	internal sealed class FeaturesScanStepEventArgs : EventArgs
	{
		public FeaturesScanStepEventArgs(FeaturesScanSteps step, RestrictedFeatures? feature = null)
			: base()
		{
			this.Feature = feature;
			this.Step = step;
		}

		public RestrictedFeatures? Feature
		{
			get;
			private set;
		}

		public FeaturesScanSteps Step
		{
			get;
			private set;
		}
	}
}
