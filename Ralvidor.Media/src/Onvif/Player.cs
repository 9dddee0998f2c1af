namespace Ralvidor.Media.Onvif
{
	/// <summary>
	/// Outcome codes for a camera session; zero is the only success value.
	/// </summary>
	public enum OnvifSessionError
	{
		Ok = 0,
		OperationCancelled = 1,
		Timeout = 2,
		NotAuthorized = 3,
		ActionNotSupported = 4,
		EndpointNotFound = 5,
		ProtocolError = 6,
		CommunicationError = 7,
		UnknownError = 8,
		NoError = Ok,
		DeviceError = UnknownError,
	}
}


namespace Ralvidor.Media.Player
{
	public enum AudioSpecialEffect
	{
		/// <summary>
		/// The numbers are fixed explicitly and skip 1 and 2, so values must not be renumbered or
		/// inferred from order.
		/// </summary>
		Unknown = -1,
		None = 0,
		Noise = 3,      // More or less white noise
		Tones = 4,      // Selection of tones
		Static = 5,
		Filter = 6,
		Distort = 7,
		Alien = 8,      // Something like sound of analog modem
		Bass = 9,       // Hi/Low boost
		Difference = 10,	// Square of sine
		Test = 11,
	}


	public interface IAudioPlayerSFX
	{
		void SetEffect(AudioSpecialEffect Effect);
		void SetEffectFactor(float Factor);
	}
}
