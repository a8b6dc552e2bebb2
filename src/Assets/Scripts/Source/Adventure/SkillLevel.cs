/// <summary>
/// Skill levels; Neutral is the default (0), and the order is not ranked from best to worst.
/// </summary>
public enum SkillLevel
{
	Neutral,
	Good,
	Amazing,
	Bad,
	Lousy
}
