/*
 * Holds ship sprites and decides which models new ships may get. Start fills the possible models
 * with every model, leaving out the models in the Balance blocked list unless this is the complete
 * version. The two random getters skip the last used model and any locked model, then pick from a
 * pooled list. A model counts as locked while it is in the inspector's locked list and has not
 * been unlocked at runtime. Ship constructors call these getters and then RegisterUseOfModel,
 * which makes the next pick differ.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Just a storage for models of ships and their sprites for the UI
/// </summary>
public class ShipYard : MonoBehaviour
{
	/// <summary>
	/// Holds one model's part sprites, indexed by Ship.ShipPart.
	/// </summary>
	[System.Serializable]
	public class ShipParts
	{
		public List<Sprite> parts = new List<Sprite>();
	}

    [SerializeField] private Sprite[] shipImages;

	private List<Ship.Model> possibleModels = new List<Ship.Model>();
	/// <summary>
	/// Count means no model has been used yet, so no candidate is skipped.
	/// </summary>
	private Ship.Model lastModel = Ship.Model.Count;

    [Space(10)]
	[SerializeField] private List<ShipParts> shipPartsImages = new List<ShipParts>();

	[Space(10)]
	[SerializeField] private List<Ship.Model>		lockedModels = new List<Ship.Model>();
	private List<Ship.Model>		unlockedModels = new List<Ship.Model>();

	public static ShipYard instance { get; private set; }

    private void Awake()
    {
        ShipYard.instance = this;
    }
    
	/// <summary>
	/// Fills possibleModels, which the regular random getter reads. In the complete version every
	/// model is possible.
	/// </summary>
	private void Start()
	{
		for (int i=0;i<(int)Ship.Model.Count;++i)
		{
			Ship.Model model = (Ship.Model)i;
			
			if (Version.IsCompleteVersion || !Balance.values.blockedShipModels.Contains(model))
			{
				possibleModels.Add(model);
			}
		}
	}

	private void OnDestroy()
	{
		ShipYard.instance = null;
	}

	/// <summary>
	/// Gets a random regular ship that is different from the last one supplied and is not locked
	/// </summary>
	public static Ship.Model GetRandomPossibleShipModel
	{
		get
		{
			if (ShipYard.instance != null)
			{
				// The borrowed list goes back to the pool before the result is returned.
				List<Ship.Model> possibleMatches = Utilities.ListPool<Ship.Model>.instance.Borrow();

				for (int i=0;i<ShipYard.instance.possibleModels.Count;++i)
				{
					Ship.Model canditate = ShipYard.instance.possibleModels[i];
					if (ShipYard.instance.lastModel == canditate)
						continue;
					
					if (ShipYard.instance.IsShipModelLocked(canditate))
						continue;
					
					possibleMatches.Add(canditate);
				}
			
				Ship.Model randomResult = possibleMatches[Random.Range(0, possibleMatches.Count)];

				Utilities.ListPool<Ship.Model>.instance.Return(possibleMatches);

				return randomResult;
			}

			// Ship.Model.Count means no ship yard exists.
			return Ship.Model.Count;
		}
	}

	/// <summary>
	/// Gets a random blocked shipModel that is different from the last one supplied and is not locked
	/// </summary>
	public static Ship.Model GetRandomBlockedShipModel
	{
		get
		{
			if (ShipYard.instance != null)
			{
				List<Ship.Model> possibleMatches = Utilities.ListPool<Ship.Model>.instance.Borrow();

				// Candidates come straight from the Balance blocked list, whatever the version.
				for (int i=0;i<Balance.values.blockedShipModels.Count;++i)
				{
					Ship.Model canditate = Balance.values.blockedShipModels[i];
					if (ShipYard.instance.lastModel == canditate)
						continue;
					
					if (ShipYard.instance.IsShipModelLocked(canditate))
						continue;
					
					possibleMatches.Add(canditate);
				}
			
				Ship.Model randomResult = possibleMatches[Random.Range(0, possibleMatches.Count)];

				Utilities.ListPool<Ship.Model>.instance.Return(possibleMatches);

				return randomResult;
			}

			return Ship.Model.Count;
		}
	}

	public static string ShipModelToString(Ship.Model model)
	{
		if (model == Ship.Model.Count)
			return string.Empty;

		// For example, Hauler looks up SHIP_MODEL_NAME_HAULER.
		return LocalizationUtility.GetValueByKey(string.Format("SHIP_MODEL_NAME_{0}", model.ToString().ToUpper()));
	}

	public Sprite GetSpriteByShipModel(Ship.Model p_model)
    {
		// shipImages must follow the Ship.Model enum order.
		return shipImages[(int)p_model];
    }

	public Sprite GetPartSpriteShipModel(Ship.Model model, Ship.ShipPart part)
	{
		return shipPartsImages[(int)model].parts[(int)part];
	}

	public bool IsModelBlocked(Ship.Model model)
	{
		// Nothing is blocked in the complete version.
		if (Version.IsCompleteVersion)
			return false;

		return Balance.values.blockedShipModels.Contains(model);
	}

	public void RegisterUseOfModel(Ship.Model model)
	{
		lastModel = model;
	}
	
	public void ClearUnlocks()
	{
		unlockedModels.Clear();
	}
	
	public void UnlockShipModel(Ship.Model model)
	{
		if (!unlockedModels.Contains(model))
		{
			unlockedModels.Add(model);
		}
	}
	
	public bool IsShipModelLocked(Ship.Model model)
	{
		// Models that were never in the locked list always count as not locked. ClearUnlocks locks
		// the listed ones again.
		return lockedModels.Contains(model) && !unlockedModels.Contains(model);
	}
	
	public bool IsShipModelUnlocked(Ship.Model model)
	{
		return unlockedModels.Contains(model);
	}
	
	public bool AnythingIsUnlocked
	{
		get { return unlockedModels.Count > 0; }
	}
}
