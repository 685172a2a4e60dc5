/*
 * A MonoBehaviour with no methods, holding only a private hover flag that starts false.
 */
using UnityEngine;

public class PointsHack : MonoBehaviour {
	
	private bool isHover = false;
}
