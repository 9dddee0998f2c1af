namespace Ralvidor.Essentials
{
	/// <summary>The protocol classes the error texts name, under their names of ProtocolClassID.</summary>
	public static class ProtocolClass
	{
		public const ProtocolClassID SmartSilabs = ProtocolClassID.SMART_LOWLEVEL_SILABS;
		public const ProtocolClassID SilabsBTQol = ProtocolClassID.SMART_LOWLEVEL_BT122;
		public const ProtocolClassID Virtual = ProtocolClassID.COM_VIRTUAL;
	}
}
