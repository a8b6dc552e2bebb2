/// <summary>
/// Choice difficulty levels; Normal is the default value (0), and the rest run from AlwaysSuccess
/// to Impossible.
/// </summary>
public enum ChoiceDifficulty
{
	Normal,
	AlwaysSuccess,
	ExtremelyEasy,
	VeryEasy,
	Easy,
	Hard,
	VeryHard,
	ExtremelyHard,
	Impossible
}
