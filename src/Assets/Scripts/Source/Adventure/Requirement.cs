/// <summary>
/// Adventure requirements; the only one is that any character is wounded.
/// </summary>
public enum Requirement
{
	AnyCharacterWounded
}
