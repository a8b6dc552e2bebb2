using UnityEngine;

/// <summary>
/// A MonoBehaviour class that keeps track of factions.
/// </summary>
public class FactionManager : MonoBehaviour {

	public static FactionManager instance	{ get; private set; }

	[SerializeField]
	private PlayerState		playerState;
	[SerializeField]
	private AdventurePage	adventurePage;

	[SerializeField]
	private Faction[]		factions;

	private void Awake()
	{
		instance = this;
		Init();
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void Init()
	{
		// make sure that the factions are initiated with the correct faction names
		for (int i=0;i<factions.Length;++i)
		{
			factions[i].SetFactionName((FactionName)i);
		}

		ResetAllFactions();
	}

	/// <summary>
	/// Called when discarding state.
	/// </summary>
	public void ResetAllFactions()
	{
		for (int i=0;i<factions.Length;++i)
		{
			factions[i].Reset();
		}
	}

	public Faction GetFactionByName(FactionName name)
	{
		if (name == FactionName.Count)
			return null;
		
		return factions[(int)name];
	}

	/// <summary>
	/// Tells all updated UI to show faction as discovered.
	/// Then the UI will update to show faction as informed about.
	/// </summary>
	public void DiscoverFactionByName(FactionName factionName)
	{
		Faction faction = GetFactionByName(factionName);
		if (faction != null && !faction.IsKnown)
		{
			faction.Discover();
			
			playerState.OnFactionDiscovered();
			adventurePage.DirtyReputationButton(true);
		}
	}
}
