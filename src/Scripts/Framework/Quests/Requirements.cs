using UnityEngine;

/// <summary>
/// Helper class for validating Requirements.
/// </summary>
public class Requirements
{
	/// <summary>
	/// Validate the Requirements with the following player state
	/// </summary>
	public static bool RequirementMet(Requirement requirement, PlayerState state)
	{
		switch(requirement)
		{
		case Requirement.AnyCharacterWounded:
			return state.CanAnyCharacterBeHealed;
		}

		return false;
	}
}
