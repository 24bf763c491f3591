/// <summary>
/// Six ranges numbered 0 to 5; sensorTypeEnumeration reuses these names at 2 to 7.
/// </summary>
public enum RangeTriggered
{
	FirstRange,
	SecondRange,
	ThirdRange,
	FourthRange,
	FifthRange,
	SixthRange
}
