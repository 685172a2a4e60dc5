using UnityEngine;

/// <summary>
/// Realize connection between Marker on game board.
/// Instrument class for experiment on markers.
/// </summary>
public struct MarkerConnection
{
	/// <summary>
	/// One point of connection
	/// </summary>
	public Marker marker1;
	/// <summary>
	/// Another point for connection
	/// </summary>
	public Marker marker2;
	/// <summary>
	/// Distance between points for check.
	/// </summary>
	float distance;
	/// <summary>
	/// Status of connection.
	/// </summary>
	ConnectionState status;
	
	/// <summary>
	/// Add new connection.
	/// </summary>
	/// <param name="m1">First point.</param>
	/// <param name="m2">Second point.</param>
	/// <param name="noneDistance">Max distance between points (if status is NONE)</param>
	public void addMarkers(Marker m1, Marker m2, float noneDistance)
	{ // Description in doc
		// Fields are set before the distance check because checkDistance reads both markers'
		// transforms.
		marker1 = m1;
		marker2 = m2;
		checkDistance(noneDistance);
		// Written last, so the status after this call is always ACTIVE, whatever checkDistance
		// set.
		status = ConnectionState.ACTIVE;
	}
	
	/// <summary>
	/// If connection is no needed.
	/// </summary>
	public void use()
	{ // Description in doc
		// This is a struct, so calling this on a copy leaves the stored connection's status
		// unchanged.
		status = ConnectionState.UNACTIVE;
	}
	
	/// <summary>
	/// Gets the status.
	/// </summary>
	/// <returns>The status.</returns>
	public ConnectionState getStatus()
	{ // Description in doc
		return status;
	}
	
	/// <summary>
	/// Checks the distance.
	/// </summary>
	/// <param name="noneDistance">Max distance between points (if status is NONE)</param>
	public void checkDistance(float noneDistance)
	{ // Description in doc
		// The distance is recorded before the collision test, so it is current even when the
		// method returns early.
		distance = Vector3.Distance(marker1.transform.position, marker2.transform.position);
		// Only a collision seen from both sides counts; in that case the status is kept even if
		// the markers are far apart or inactive.
		if(marker1.IsCollideWith(marker2) && marker2.IsCollideWith(marker1))
			return;
		if(distance > noneDistance)
			status = ConnectionState.NONE;
		// Either inactive marker alone is enough to drop the connection.
		if(!marker1.isActive() || !marker2.isActive())
			status = ConnectionState.NONE;
	}
}
