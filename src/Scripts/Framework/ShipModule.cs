using UnityEngine;

/// <summary>
/// Currently unused.
/// </summary>
public class ShipModule
{
	public enum Type
	{
		TwinCannons,			// advanced
		CargoContainer,
		LuxuryCabin,			// advanced
		JailCabin,				// advanced
		MedicalBay,				// advanced
		Chapel,					// advanced
		Library,				// advanced
		Armory,					// advanced
		BotanicalGarden,		// advanced
		SmugglingCompartments,	// advanced
		SensorArray,
		TuneUp,
		ScrapContainer,			// advanced
		HullFortification,
		ParticleThrusters,
		ArtificialIntelligence,
		SustinanceDispenser,	// advanced
		Lifeboats
	}

	public string name;
	public Type type;
}
