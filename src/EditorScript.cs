/*
 * Empty component marked to run in edit mode; it has no fields or behaviour.
 */
using UnityEngine;


[ExecuteInEditMode]
public class EditorScript : MonoBehaviour {
}
