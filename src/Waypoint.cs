/*
 * A serializable leg from startPoint to finPoint over time seconds, carrying a scale.
 */
using System;
using UnityEngine;

[Serializable]
public class Waypoint {

	public Transform startPoint;
	public Transform finPoint;
	public float time;
	public Vector3 scale;
}
