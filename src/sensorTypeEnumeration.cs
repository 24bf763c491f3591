/*
 * Sensor kinds: sight (0), hearing (1), six ranges (2 to 7), then NoRange and ComboInterrupt.
 */
using UnityEngine;

public enum sensorTypeEnumeration{
	sight,
	hearing,
	FirstRange,
	SecondRange,
	ThirdRange,
	FourthRange,
	FifthRange,
	SixthRange,
	NoRange,
	ComboInterrupt
}
