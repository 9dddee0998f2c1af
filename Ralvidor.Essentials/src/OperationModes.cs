namespace Ralvidor.Essentials {
	/// <summary>
	/// An input's referent operation modes as the electrode layout compares them with
	/// ReferentOperationMode's numbers: RREF is the auxiliary referent electrode's mode.
	/// </summary>
	public enum OperationModes : uint {
		RREF = ReferentOperationMode.RefAuxElectrode
	}
}
