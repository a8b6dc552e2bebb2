/*
 * Saved character slot: none, the captain, or one of four crew members.
 */
namespace GameSave
{
	public enum CharacterSelect
	{
		None,
		Captain,
		CrewMember0,
		CrewMember1,
		CrewMember2,
		CrewMember3
	}
}
