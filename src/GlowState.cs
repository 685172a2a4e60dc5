/// <summary>
/// Glow feedback of a marker (Marker.changeGlow).
/// </summary>
public enum GlowState
{
	NONE,
	GOOD,
	BAD,
	GOOD_CONTINOUS,
};
