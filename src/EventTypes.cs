/// <summary>
/// Kind of an AnimatorEvents event (serialized).
/// </summary>
public enum EventTypes
{
	ShowSetAndSequence,
	MethodCall,
	FireSequence,
	ObjectsHide,
	ObjectsShow,
	SetCustomAnimation,
	Weight,
};
