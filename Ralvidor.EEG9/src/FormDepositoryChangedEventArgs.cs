/*
 * Carries the document form affected by a depository change together with the action applied to
 * it. ToString reports only the action.
 */
using System;

namespace Ralvidor.EEG9
{
	internal class FormDepositoryChangedEventArgs : EventArgs
	{
		public FormDepositoryChangedEventArgs( DocumentForm TargetForm, FormDepositoryChangedAction Action )
		{
			this.TargetForm = TargetForm;
			this.Action = Action;
		}

		public DocumentForm TargetForm;
		public FormDepositoryChangedAction Action;

		public override String ToString()
		{
			return Action.ToString();
		}
	}
}
