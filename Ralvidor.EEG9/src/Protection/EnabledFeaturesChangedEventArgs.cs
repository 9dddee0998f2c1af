/*
 * Carries no data; raising it only signals that the set of enabled features changed.
 */
using System;

namespace Ralvidor.EEG9.Protection
{
	internal class EnabledFeaturesChangedEventArgs : EventArgs
	{
		public EnabledFeaturesChangedEventArgs()
		 : base()
		{
		}
	}
}
