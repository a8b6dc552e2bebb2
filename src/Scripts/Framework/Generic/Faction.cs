using UnityEngine;

/// <summary>
/// Keeps data on a faction and its behaviour.
/// </summary>
[System.Serializable]
public class Faction
{
	/// <summary>
	/// elementName is serialized but never read by any member of this class.
	/// </summary>
	[SerializeField]
	private string	elementName;

	[SerializeField]
	private StandingLevel startingStanding = StandingLevel.Neutral;

	[SerializeField]
	private StandingLevel bestStanding = StandingLevel.Trusted;

	/// <summary>
	/// With no value set in the inspector this is Hated, the first value of StandingLevel.
	/// </summary>
	[SerializeField]
	private StandingLevel worstStanding;

	[SerializeField]
	private Sector	homeSector;

	[SerializeField]
	private int	startHealth;

	[SerializeField]
	private int	maxHealth;

	[SerializeField]
	private bool	killedByLowHealth;

	private bool	known;
	private bool	dead;

	private int	currentStandingScore;
	private int	currentHealth;

	/// <summary>
	/// The standing score is held in [-3, 3]; reaching either end asks for a level change.
	/// </summary>
	private const int	standingScorePerLevel	= 3;

	/// <summary>
	/// These are fractions of maxHealth: 0.8 and above counts as Good, 0.3 and below as Bad.
	/// </summary>
	private const float goodHealth = 0.8f;
	private const float badHealth = 0.3f;

	[Space(10)]
	public	Sprite		neutralPicture;
	public	Sprite		friendlyPicture;
	public	Sprite		unfriendlyPicture;

	/// <summary>
	/// IsWithinHealthSpan compares these values as ints, so they must stay in ascending order.
	/// </summary>
	public enum HealthLevel
	{
		Bad,
		Normal,
		Good
	}

	/// <summary>
	/// The ordering comparisons, the +1/-1 steps and the int clamps all rely on this ascending
	/// order from Hated to Trusted.
	/// </summary>
	public enum StandingLevel
	{
		Hated,
		Unfriendly,
		Neutral,
		Friendly,
		Trusted
	}

	public bool HealthCanBeIncreased
	{
		get { return currentHealth < maxHealth; }
	}
	
	public bool HealthCanBeReduced
	{
		get { return currentHealth > 0; }
	}

	public FactionName factionName { get; private set; }
	public StandingLevel currentStanding { get; private set; }

	public bool StandingLevelCanBeImproved
	{
		get { return currentStanding < bestStanding; }
	}
	
	public bool StandingLevelCanBeWorsened
	{
		get { return currentStanding > worstStanding; }
	}

	public bool IsKnown
	{
		get { return known; }
	}

	public bool IsAlive
	{
		get { return !dead; }
	}

	public int GetCurrentStandingScore
	{
		get { return currentStandingScore; }
	}

	public int GetCurrentHealth
	{
		get { return currentHealth; }
	}

	public Sector GetHomeSector
	{
		get { return homeSector; }
	}

	public StandingLevel BestStanding
	{
		get { return bestStanding; }
	}

	public StandingLevel WorstStanding
	{
		get { return worstStanding; }
	}

	/// <summary>
	/// Returns a enum based on the current health value.
	/// Used when setting up encounters for the faction.
	/// </summary>
	public HealthLevel CurrentHealthLevel
	{
		get
		{
			// The float cast keeps the fraction; integer division would give 0 below full health.
			// For example, 8 of 10 is 0.8 (Good) and 3 of 10 is 0.3 (Bad). If maxHealth is 0, this
			// gives NaN or infinity, and NaN fails both tests and falls to Normal.
			float healthPercent = (float)currentHealth / maxHealth;

			if (healthPercent <= badHealth)
				return HealthLevel.Bad;

			if (healthPercent >= goodHealth)
				return HealthLevel.Good;

			return HealthLevel.Normal;
		}
	}

	/// <summary>
	/// This restores the per-game state only. The serialized settings and factionName are kept.
	/// </summary>
	public void Reset()
	{
		currentStandingScore = 0;
		currentStanding = startingStanding;
		known = false;
		dead = false;
		currentHealth = startHealth;
	}

	public void SetFactionName(FactionName name)
	{
		factionName = name;
	}

	public void Discover()
	{
		if (!known)
			known = true;
	}

	public void IncreaseHealth(int amount)
	{
		if (dead)
			return;

		// A negative amount lowers health. The result always stays within [0, maxHealth].
		currentHealth = Mathf.Clamp(currentHealth + amount, 0, maxHealth);

		// we died
		if (currentHealth <= 0 && killedByLowHealth)
		{
			MessageProgression.instance.AddMessage(new CardEffect( new AdventureEffects.AdventureEffectFactionDeath(this)));
		}
	}

	public void ReduceHealth(int amount)
	{
		IncreaseHealth(-amount);
	}

	/// <summary>
	/// Force set the health value. Should be used with care since it does not
	/// send adventure messages about low health.
	/// Used in <see cref="AdventureEffects"/>
	/// </summary>
	public void ForceSetHealth(int value)
	{
		if (dead)
			return;
		
		// Unlike IncreaseHealth, this queues no death effect, even when the value clamps to 0.
		currentHealth = Mathf.Clamp(value, 0, maxHealth);
	}

	public void Kill()
	{
		// Calling Kill again has no effect.
		if (!dead)
		{
			currentHealth = 0;
			dead = true;
		}
	}

	/// <summary>
	/// Raises the faction's standing score by the given amount.
	/// </summary>
	public void ImproveStandingScore(int amount)
	{
		// The score is clamped before the check. For example, a score of 1 improved by 5 becomes 3
		// and asks for the next level. At bestStanding the score stays at 3.
		ChangeStandingScore(amount);

		// check for improving level
		if (currentStandingScore >= standingScorePerLevel && StandingLevelCanBeImproved)
		{
			MessageProgression.instance.PriorityAddMessage(new CardEffect( new AdventureEffects.AdventureEffectFactionStandingSetLevel(this, currentStanding+1)));
		}
	}

	/// <summary>
	/// Lowers the faction's standing score by the given amount.
	/// </summary>
	public void WorsenStandingScore(int amount)
	{
		ChangeStandingScore(-amount);
		
		// check for lowering level
		if (currentStandingScore <= -standingScorePerLevel && StandingLevelCanBeWorsened)
		{
			MessageProgression.instance.PriorityAddMessage(new CardEffect( new AdventureEffects.AdventureEffectFactionStandingSetLevel(this, currentStanding-1)));
		}
	}

	private void ChangeStandingScore(int change)
	{
		// For example, 2 + 5 clamps to 3, and -1 - 4 clamps to -3.
		currentStandingScore = Mathf.Clamp(currentStandingScore + change, -standingScorePerLevel, standingScorePerLevel);
	}

	/// <summary>
	/// Forcefully improves the faction's standing with the desired amount of levels.
	/// Used in <see cref="AdventureEffects"/>.
	/// </summary>
	public void ImproveStandingLevel(int levels)
	{
		// A zero or negative count only logs a warning.
		if (levels <= 0)
		{
			Debug.LogWarningFormat("Could not improve standing with {0}, levels: {1}", factionName, levels);
			return;
		}

		// At bestStanding nothing changes, and the score is not reset.
		if (StandingLevelCanBeImproved)
		{
			currentStandingScore = 0;
			// Any partial score is dropped. The level is clamped, so Neutral + 5 with bestStanding
			// Trusted ends at Trusted.
			currentStanding = (StandingLevel)Mathf.Clamp((int)currentStanding + levels, (int)worstStanding, (int)bestStanding);
		}
	}

	/// <summary>
	/// Forcefully worsens the faction's standing with the desired amount of levels.
	/// Used in <see cref="AdventureEffects"/>.
	/// </summary>
	public void WorsenStandingLevel(int levels)
	{
		if (levels <= 0)
		{
			Debug.LogWarningFormat("Could not improve standing with {0}, levels: {1}", factionName, levels);
			return;
		}
		
		if (StandingLevelCanBeWorsened)
		{
			currentStandingScore = 0;
			// The level is clamped the same way, so Neutral - 5 with worstStanding Hated ends at
			// Hated.
			currentStanding = (StandingLevel)Mathf.Clamp((int)currentStanding - levels, (int)worstStanding, (int)bestStanding);
		}
	}

	/// <summary>
	/// Forcefully set the faction's standing level.
	/// </summary>
	public void SetStandingLevel(StandingLevel level)
	{
		// Setting the same level keeps the current score.
		if (currentStanding == level)
			return;

		if (currentStanding < worstStanding || currentStanding > bestStanding)
			return;

		currentStandingScore = 0;
		currentStanding = level;
	}

	/// <summary>
	/// Hated and Unfriendly share one picture, as do Friendly and Trusted. Neutral and any other
	/// value use neutralPicture.
	/// </summary>
	public Sprite CurrentStandingSprite
	{
		get
		{
			switch(currentStanding)
			{
			case StandingLevel.Friendly:
			case StandingLevel.Trusted:
				return friendlyPicture;

			case StandingLevel.Hated:
			case StandingLevel.Unfriendly:
				return unfriendlyPicture;

			default:
				return neutralPicture;
			}
		}
	}

	public Sprite GetSpriteByStanding(StandingLevel standing)
	{
		switch(standing)
		{
		case StandingLevel.Friendly:
		case StandingLevel.Trusted:
			return friendlyPicture;
			
		case StandingLevel.Hated:
		case StandingLevel.Unfriendly:
			return unfriendlyPicture;
			
		default:
			return neutralPicture;
		}
	}

	/// <summary>
	/// Both bounds are inclusive. If min is above max, this always returns false.
	/// </summary>
	public bool IsWithinHealthSpan(HealthLevel min, HealthLevel max)
	{
		int currentHealthLevel = (int)CurrentHealthLevel;
		if (currentHealthLevel < (int)min)
			return false;

		if (currentHealthLevel > (int)max)
			return false;

		return true;
	}

	public bool IsWithinStandingSpan(StandingLevel min, StandingLevel max)
	{
		int standingLevel = (int)currentStanding;
		
		if (standingLevel < (int)min)
			return false;
		
		if (standingLevel > (int)max)
			return false;
		
		return true;
	}
}
