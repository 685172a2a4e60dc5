/// <summary>
/// Kind of a marker's instrument (serialized in Marker.type).
/// </summary>
public enum InstrumentType
{
	KOLBA,
	NO_REGISTER_IN_START,
	PROFESOR,
};
