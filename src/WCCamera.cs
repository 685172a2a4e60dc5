using UnityEngine;

/// <summary>
/// Marks the scene's camera object (the one carrying TextManager and its sound effects).
/// </summary>
public class WCCamera : MonoBehaviour {
}
