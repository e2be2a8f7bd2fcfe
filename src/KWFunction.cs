/// <summary>
/// KWFunction.cs
/// Geometry on the ground plane.
/// </summary>
using System;
using UnityEngine;

public static class KWFunction
{
	#region Public API
	
	/// <summary>
	/// The signed angle in degrees, in (-180, 180], positive when to lies counter-clockwise of from.
	/// </summary>
	public static float Angle180 (Vector2 from, Vector2 to)
	{
		double cross = from.x * to.y - from.y * to.x;
		double dot = from.x * to.x + from.y * to.y;
		double angle = Math.Atan2(cross, dot) * 180 / Math.PI;
		// Atan2 gives -180 for a target straight behind when the cross product is -0.
		return (float)(angle <= -180 ? angle + 360 : angle);
	}
	
	/// <summary>
	/// (x, z): the ground plane.
	/// </summary>
	public static Vector2 To2D (this Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}
	
	#endregion
}
