namespace Ralvidor.Essentials {
	/// <summary>
	/// Operation modes of a clinical device, coded as ReferentOperationMode; NoReferentOperation:
	/// no referent is in use.
	/// </summary>
	public enum ClinicalOModes : int {
		NoReferentOperation = unchecked((int)ReferentOperationMode.Unused)
	}
}
