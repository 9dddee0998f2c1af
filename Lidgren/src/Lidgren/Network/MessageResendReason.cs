/*
 * Names the two causes a resend can have: delay or a sequence hole.
 */
namespace Lidgren.Network
{
	enum MessageResendReason
	{
		Delay,
		HoleInSequence
	}
}
