/// <summary>
/// Substance of a vessel (serialized); NOTHING is none.
/// </summary>
public enum Chemicals
{
	NOTHING,
	HCl,
	NaOH,
	WodaDestylowana,
	OranzMetylowy,
	KMnO4,
	Gliceryna,
};
