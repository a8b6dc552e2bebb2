/// <summary>
/// Names seven colour entries, numbered 0 to 6 in declaration order because none has an explicit
/// value.
/// </summary>
public enum FjordColor
{
	LightYellow,
	LightBlue,
	BadRed,
	GoodGreen,
	LightGrey,
	ButtonFadedYellow,
	HealthMeterBackground
}
