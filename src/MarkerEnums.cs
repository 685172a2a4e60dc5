/*
 * Defines a marker connection's state and its kind of link.
 */
using UnityEngine;

public enum ConnectionState
{
	ACTIVE,
	UNACTIVE,
	NONE,
};

public enum ConnectionType
{
	CABLE,
	TUBE,
	SPRING,
};
