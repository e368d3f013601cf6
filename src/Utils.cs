/*
 * Static helpers for creating empty child objects, making random vectors and random points inside
 * a collider, Catmull-Rom interpolation, and ordering transforms by distance from a point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Utils 
{
	public static GameObject CreateEmpty(Transform parent)
	{
		var t = new GameObject();
		// With a parent, the new object sits at the parent's position and takes its name plus
		// "_t"; without one, it stays unparented at the world origin.
		if(parent)
		{
			t.transform.parent = parent;
			t.transform.position = parent.position;
			t.name = parent.name + "_t";
		}
		return t;
	}

	public static Vector3 RandomVector3(float range)
	{
		return new Vector3(UnityEngine.Random.Range(-range, range),  UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range));
	}

	/// <summary>
	/// Casts from the point toward the bounds center against this collider alone, limited to that
	/// distance; no hit counts as inside.
	/// </summary>
	public static bool IsInside(Collider test, Vector3 point)
	{
		var center = test.bounds.center;
		
		var direction = center - point;
		var ray = new Ray(point, direction);
		RaycastHit cInfo;
		var hit = test.Raycast(ray, out cInfo, direction.magnitude);
		
		return !hit;
	}
	
	/// <summary>
	/// Samples evenly within the axis-aligned bounds and calls itself again until IsInside accepts
	/// the point.
	/// </summary>
	public static Vector3 GetRandomPositionInsideCollider(Collider col)
	{
		var point = col.bounds.center;		
		point +=  new Vector3(UnityEngine.Random.Range(-col.bounds.size.x / 2f, col.bounds.size.x / 2f), 
						      UnityEngine.Random.Range(-col.bounds.size.y / 2f, col.bounds.size.y / 2f), 
		                      UnityEngine.Random.Range(-col.bounds.size.z / 2f, col.bounds.size.z / 2f));
		
		if(IsInside(col, point))
		{
			return point;
		}
		else
		{
			return GetRandomPositionInsideCollider(col);
		}
	}

	public static Vector3 CatmullRom(Vector3 _P0, Vector3 _P1, Vector3 _P2, Vector3 _P3, float _i)
	{
	 	// Uniform Catmull-Rom: _i = 0 returns _P1, _i = 1 returns _P2, and values between trace
	 	// the curve from one to the other.
	 	return 0.5f*(2.0f*_P1 + (-_P0 + _P2) * _i + (2.0f*_P0 - 5.0f*_P1 + 4*_P2 - _P3) * _i * _i + (-_P0 + 3.0f*_P1- 3.0f*_P2 + _P3) * _i * _i * _i);
    }


	
	public class TransformDistanceCompararer : Comparer<Transform>
	{
		public Vector3 position;
		
		public TransformDistanceCompararer(Vector3 pos)
		{
			position = pos;
		}
		public override int Compare(Transform x, Transform y)
		{
			// Squared distances sort in the same order as distances without a square root, and
			// nearer transforms come first.
			var a = (position - x.position).sqrMagnitude;
			var b = (position - y.position).sqrMagnitude;
			
			return a.CompareTo(b);
		}
	}
}
