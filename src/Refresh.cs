/*
 * Holds one string field set in the inspector and has no behaviour.
 */
using UnityEngine;
using System.Xml.Serialization;


public class Refresh : MonoBehaviour {
	public string versionChemia041;
}
