/// <summary>
/// Sound-effect category of TextManager.sfxs (serialized).
/// </summary>
public enum SFXType
{
	Marker2D,
	Marker3D,
	PipettePour,
	Pour,
	PutDownBottle,
	SandPour,
	SymbolJoin,
};
