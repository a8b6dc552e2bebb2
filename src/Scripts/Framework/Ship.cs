/*
 * Stores one ship's model, name and the broken state of its four parts. Each constructor settles
 * the model and then runs Init, which applies the model's skill modifiers, marks every part
 * intact, draws name keys and builds a localized name that is rebuilt on each language change. The
 * damage and repair methods flip entries in shipPartBroken. The condition is just the number of
 * broken parts cast to Condition, so 0 broken is Good and 4 is Destroyed. After each change the
 * destroyed flag is refreshed, and when a damage method breaks the last intact part it also queues
 * the ship-destroyed effect.
 */
using UnityEngine;
using System.Collections.Generic;
using Localization;

/// <summary>
/// Stores data of a ship for the player, the <see cref="CrewUnit"/>s on the ship and its condition
/// </summary>
public class Ship
{
	/// <summary>
	/// Count also serves as a "no model" value: modelDescription returns an empty string for it,
	/// and ShipYard returns it when no yard instance exists.
	/// </summary>
	public enum Model
	{
		Watcher,
		Interceptor,
		Thunderbird,
		Handyman,
		Operator,
		ShieldMaiden,
		FjordExplorer,
		FjordFlexible,
		Raider,
		Hauler,
		Count
	}

	/// <summary>
	/// The order must match the number of broken parts, because GetCondition casts that count
	/// straight to this enum. For example, 2 broken parts gives Bad. With four parts Count is never
	/// produced.
	/// </summary>
	public enum Condition
	{
		Good,
        Okay,
		Bad,
        VeryBad,
        Destroyed,
        Count
	}

    /// <summary>
    /// Count sizes the shipPartBroken array and is returned by the random part methods when no part
    /// fits.
    /// </summary>
    public enum ShipPart
    {
        Bow,
        Stern,
        LeftWing,
        RightWing,
        Count   // should be 4
    }

	/// <summary>
	/// The randomly generated name of the ship
	/// </summary>
	public string _name;

	/// <summary>
	/// The model of the ship
	/// </summary>
	public Model model;

	/// <summary>
	/// The current state of all four parts of the ship.
	/// </summary>
	public bool[]	shipPartBroken;

	/// <summary>
	/// Counts actual repairs over the ship's life and is reported to the repair achievement after
	/// each one.
	/// </summary>
	private int	repairCount			= 0;

	public SkillMod		skillMod	= new SkillMod();

	// names
	private string CustomName;

	private List<string> nameKeys;
	/// <summary>
	/// Starts at Language.Count so that the first UpdateNameToLocalization call sees a different
	/// language and builds the name.
	/// </summary>
	private Language currentLanguage = Language.Count;

	/// <summary>
	/// The getter prefers a non-empty CustomName. The setter only writes _name, so relocalizing
	/// never overwrites a custom name.
	/// </summary>
	public string name
	{
        get { return (!string.IsNullOrEmpty(CustomName)) ? CustomName : _name; }
		
        set { _name = value; }
	}

    /// <summary>
    /// True if all parts of the ship are broken.
    /// </summary>
    public bool destroyed { get; private set; }

	public Ship(bool blocked = false)
	{
        // A blocked ship draws from the blocked model list, any other ship from the possible
        // models. The result is recorded as the yard's last model, so the next random ship gets a
        // different one.
        model = (blocked) ? ShipYard.GetRandomBlockedShipModel : ShipYard.GetRandomPossibleShipModel;

        ShipYard.instance.RegisterUseOfModel(model);

        Init();
    }
    
	/// <summary>
	/// This path does not register the model with the ship yard, so the yard's last model stays as
	/// it was.
	/// </summary>
	public Ship(Model model)
	{
        this.model = model;
        Init();
    }

    private void Init()
    {
        InitModel();
        InitParts();

        RandomizeName();
		UpdateNameToLocalization();

		// Keeps the generated name in the current language. The finalizer below removes this
		// handler.
		LocalizationManager.instance.onLanguageChange += UpdateNameToLocalization;
    }

    /// <summary>
    /// Unsubscribes only while the localization manager still exists, and ignores any exception
    /// thrown during removal.
    /// </summary>
    ~Ship()
    {
		if (LocalizationManager.instance)
		{
			try
			{
				LocalizationManager.instance.onLanguageChange -= UpdateNameToLocalization;
			}
			catch{}
		}
	}

	private void RandomizeName()
	{
		// Stores localization keys rather than text, so the name can be rebuilt for any language.
		nameKeys = NameGeneratorManager.Instance.GetShipName();
	}
	
	/// <summary>
	/// Rebuilds _name only when the language has changed. The localized key values are joined with
	/// single spaces. A two-key name drops its first key unless the language always has a prefix.
	/// For example, keys [A, B] give just the value of B, while three keys give all three values.
	/// The space is added before the skip check, but _name is still empty at that point, so no
	/// leading space appears.
	/// </summary>
	public void UpdateNameToLocalization()
	{
		Language lang = LocalizationManager.instance.currentLanguage;
		if (currentLanguage == lang)
			return;

		currentLanguage = lang;
		// Clears _name through the setter before the loop appends to it.
		name = string.Empty;

		bool isSimpleName = nameKeys.Count == 2;
		bool langAlwaysHasPre = LocalizationManager.instance.CurrentLanguageAlwaysHasPre();

		for(int i = 0; i < nameKeys.Count; ++i)
		{
			if (_name.Length > 0)
			{
				_name += " ";
			}

			bool first = i == 0;
			if (first && isSimpleName && !langAlwaysHasPre)
				continue;

			_name += LocalizationUtility.GetValueByKey(nameKeys[i]);
		}
	}

    private void InitModel()
    {
        // Adds the fixed skill bonuses and penalties for each model. Count or any other value adds
        // none.
        switch (model)
        {
            case Ship.Model.Watcher:
                this.skillMod.SetSkill(Skill.Perception, 3);
                this.skillMod.SetSkill(Skill.ShipProtection, -1);
                break;
            case Ship.Model.Interceptor:
                this.skillMod.SetSkill(Skill.Piloting, 3);
                this.skillMod.SetSkill(Skill.ShipProtection, 1);
                break;
            case Ship.Model.Thunderbird:
                this.skillMod.SetSkill(Skill.Gunnery, 3);
                this.skillMod.SetSkill(Skill.ShipProtection, 1);
                break;
            case Ship.Model.Handyman:
                this.skillMod.SetSkill(Skill.Mechanics, 2);
                this.skillMod.SetSkill(Skill.ShipProtection, 1);
                this.skillMod.SetSkill(Skill.Piloting, -1);
                break;
            case Ship.Model.Operator:
                this.skillMod.SetSkill(Skill.Technology, 2);
                this.skillMod.SetSkill(Skill.Piloting, 1);
                this.skillMod.SetSkill(Skill.ShipProtection, -1);
                break;
            case Ship.Model.ShieldMaiden:
                this.skillMod.SetSkill(Skill.ShipProtection, 4);
                break;
            case Ship.Model.FjordExplorer:
                this.skillMod.SetSkill(Skill.Perception, 2);
                this.skillMod.SetSkill(Skill.Piloting, 2);
                break;
            case Ship.Model.FjordFlexible:
                this.skillMod.SetSkill(Skill.Business, 2);
                this.skillMod.SetSkill(Skill.Piloting, 1);
                this.skillMod.SetSkill(Skill.Gunnery, -1);
                break;
            case Ship.Model.Raider:
                this.skillMod.SetSkill(Skill.Piloting, 1);
                this.skillMod.SetSkill(Skill.Gunnery, 2);
                this.skillMod.SetSkill(Skill.ShipProtection, 1);
                break;
            case Ship.Model.Hauler:
                this.skillMod.SetSkill(Skill.Business, 3);
                this.skillMod.SetSkill(Skill.ShipProtection, 1);
                this.skillMod.SetSkill(Skill.Gunnery, -1);
                this.skillMod.SetSkill(Skill.Piloting, -1);
                break;
            default: break;
        }
    }

    private void InitParts()
    {
        // Every part starts intact, so a new ship is in Good condition.
        int partCount = (int)ShipPart.Count;

        this.shipPartBroken = new bool[partCount];
        for (int i = 0; i < partCount; i++)
        {
            this.shipPartBroken[i] = false;
        }
    }

    public override string ToString()
	{
		return this.name + " (" + this.model + "), parts damaged: " + GetDamagedPartCount();
	}

	/// <summary>
	/// Its result drives GetCondition, the destroyed flag and ToString.
	/// </summary>
	public int GetDamagedPartCount()
	{
		int damagedPartCount = 0;
		for (int i = 0; i < this.shipPartBroken.Length; i++)
        {
			if (this.shipPartBroken[i])
            {
				damagedPartCount++;
			}
		}

		return damagedPartCount;
	}

	/// <summary>
	/// Gets the condition based on broken parts.
	/// </summary>
	/// <returns>The condition.</returns>
	public Condition GetCondition()
	{
		return (Condition)GetDamagedPartCount();
	}

	/// <summary>
	/// Damages a random part of the ship.
	/// If the last intact part is damaged the ship is destroyed.
	/// </summary>
	public ShipPart DamageRandomPart()
	{
		// Collects the indexes of intact parts and picks one uniformly; the int Random.Range
		// excludes its upper bound.
		List<int> intactParts = new List<int>();
		for (int i = 0; i < this.shipPartBroken.Length; i++)
		{
			if (!this.shipPartBroken[i])
			{
				intactParts.Add(i);
			}
		}

		if (intactParts.Count > 0)
		{
			int chosenIndex = intactParts[Random.Range(0, intactParts.Count)];
			this.shipPartBroken[chosenIndex] = true;

            UpdateDestroyedState();

			// The message queues are cleared before the priority add, so the destroyed effect is
			// the only message left.
			if (GetCondition() == Condition.Destroyed)
			{
				MessageProgression messageProgression = MessageProgression.instance;
				messageProgression.ClearAllMessageQueues();
				messageProgression.PriorityAddMessage(new CardEffect(new AdventureEffects.AdventureEffectShipDestroyed(this)));
			}

			return (ShipPart)chosenIndex;
		}
		else
		{
			Debug.LogWarning("cannot damage ship part. all parts already damaged.");
			// ShipPart.Count signals that nothing was damaged.
			return ShipPart.Count;
		}
	}

	/// <summary>
	/// Damages a part of the desired type. If already damaged it does nothing.
	/// </summary>
	public void DamageSelectedPart(ShipPart part)
	{
		// The part must be a real part, because it is used directly as an array index. Unlike
		// DamageRandomPart, this method returns nothing.
		int index = (int)part;
		if (this.shipPartBroken[index])
		{
			Debug.LogWarning("cannot damage ship part. part already damaged.");
		}
		else
		{
			this.shipPartBroken[index] = true;
            UpdateDestroyedState();

			if (GetCondition() == Condition.Destroyed)
			{
				MessageProgression messageProgression = MessageProgression.instance;
				messageProgression.ClearAllMessageQueues();
				messageProgression.PriorityAddMessage(new CardEffect(new AdventureEffects.AdventureEffectShipDestroyed(this)));
			}
		}
	}

	/// <summary>
	/// Gets a part of the ship that has desired damage state
	/// </summary>
	public ShipPart GetRandomPartByDamaged(bool damaged)
	{
		// Picks a random part whose broken state equals the given flag: true gives a broken part,
		// false an intact one.
		List<int> goodParts = new List<int>();
		for (int i = 0; i < this.shipPartBroken.Length; i++)
		{
			if (this.shipPartBroken[i] == damaged)
			{
				goodParts.Add(i);
			}
		}

		if (goodParts.Count > 0)
		{
			int chosenIndex = goodParts[Random.Range(0, goodParts.Count)];
			return (ShipPart)chosenIndex;
		}
		else
		{
			Debug.LogWarning("did not find ship part that fit the criteria.");
			return ShipPart.Count;
		}
	}

	/// <summary>
	/// Damages ship parts until there is no intact part left.
	/// </summary>
	public void DestroyShip()
	{
		// Breaks every part and sets the destroyed flag, but unlike the damage methods it queues
		// no destroyed message.
		for (int i = 0; i < this.shipPartBroken.Length; i++)
		{
			this.shipPartBroken[i] = true;
		}

        UpdateDestroyedState();
    }

	/// <summary>
	/// Repairs a damaged part of the ship.
	/// If no part is damaged it does nothing.
	/// </summary>
	public ShipPart RepairRandomPart()
	{
		// Picks uniformly among broken parts, so repeated calls eventually restore every part.
		List<int> brokenParts = new List<int>();

		for (int i = 0; i < this.shipPartBroken.Length; i++)
		{
			if (this.shipPartBroken[i])
			{
				brokenParts.Add(i);
			}
		}

		if (brokenParts.Count > 0)
		{
			int chosenIndex = brokenParts[Random.Range(0, brokenParts.Count)];
			RepairShipPartByIndex(chosenIndex);
			return (ShipPart)chosenIndex;
		}
		else
		{
			Debug.LogWarning("cannot repair ship part. all parts already in good condition.");
			return ShipPart.Count;
		}
	}

	/// <summary>
	/// Returns early on an intact part, so repairCount only counts real repairs. The achievement
	/// receives the running total each time.
	/// </summary>
	private void RepairShipPartByIndex(int index, bool updateDestroyedState = true)
	{
		if (!this.shipPartBroken[index])
			return;

		this.shipPartBroken[index] = false;

        UpdateDestroyedState();
        
		repairCount++;
		Achievements.AchievementRepairShipRepeatedly.instance.SetRepairCount(repairCount);
	}

	/// <summary>
	/// Repairs the desired part of a ship.
	/// If part is not damaged it does nothing.
	/// </summary>
	public void RepairSelectedPart(ShipPart part)
	{
		int index = (int)part;
		if (!this.shipPartBroken[index])
		{
			Debug.LogWarning("cannot repair ship part. part already repaired.");
		}
		else
		{
            RepairShipPartByIndex(index);
		}
	}

	/// <summary>
	/// Sets the ship to a non broken state.
	/// </summary>
	public void FullyRepair()
	{
		for (int i = 0; i < this.shipPartBroken.Length; i++)
		{
			// Each part that was broken counts as one repair toward repairCount.
			RepairShipPartByIndex(i, false);
		}

        UpdateDestroyedState();
    }

    public void UpdateDestroyedState()
    {
        // True only when the damaged-part count equals Destroyed, which means all four parts are
        // broken.
        this.destroyed = (GetCondition() == Condition.Destroyed);
    }


	/// <summary>
	/// Retrieves the desired info text from the data.
	/// </summary>
	public string modelDescription
	{
		get
		{
			if (model == Model.Count)
				return string.Empty;

			// The key comes from the upper-cased model name. For example, ShieldMaiden gives
			// SHIP_MODEL_DESCRIPTION_SHIELDMAIDEN.
			return LocalizationUtility.GetValueByKey(string.Format("SHIP_MODEL_DESCRIPTION_{0}", model.ToString().ToUpper()));
		}
	}

	public static string GetShipPartToString(ShipPart part)
	{
		// For example, LeftWing looks up SHIP_PART_LEFTWING.
		return LocalizationUtility.GetValueByKey(string.Format("SHIP_PART_{0}", part.ToString().ToUpper()));
	}

    public void SetCustomName(string newName)
    {
        // Any non-empty value here takes priority over the generated name in the name getter.
        this.CustomName = newName;
    }
}
