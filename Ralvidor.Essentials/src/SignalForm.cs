/*
 * Signal shapes: None 0, Sin 1 through Delta 10 in sequence, RandomDelta to Level at 17 to 19, and
 * the added names at 20 to 25.
 */
using System;


namespace Ralvidor.Essentials {
	public enum SignalForm
{
	None = 0,
	Sin = 1,
	Square,
	Triangle,
	Impulse,
	Saw,
	WideImpulse,
	PositiveImpulse,
	Mixture,
	Random,
	Delta,
	RandomDelta=17,
	RandomEvent,
	Level,

	// names other parts use
	Rectangle = 20,
	RectangleMaxThree = 21,
	SawtoothNegative = 22,
	Silence = 23,
	SinusNegativeTwo = 24,
	SinusPositiveOne = 25,
	}

}
