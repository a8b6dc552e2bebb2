public enum Sector
{
	NoSector,
	Balderossa,
	JulianStar,
	AtlantIce,
	NilsPoint,
	OmegaOutpost,
	FarRim,
	Count
}
