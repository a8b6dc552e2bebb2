/// <summary>
/// Adventure effect: checks it can apply to a player state, applies it, and reports its type and
/// whether it shows a visual.
/// </summary>
public interface AdventureEffect
{
	bool CanBeApplied( PlayerState state );

	bool ShowVisual();

	void ApplyEffect( PlayerState state );

	AdventureEffectType GetEffectType();
}
