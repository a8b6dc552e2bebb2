/// <summary>
/// Factions; the trailing Count equals the number of real factions, here 7.
/// </summary>
public enum FactionName
{
	Elderwise,
	JulianPatriots,
	ThunderUnion,
	SpacePirates,
	ChantarelloFamily,
	MorelloFamily,
	SvartAlfar,
	Count
}
