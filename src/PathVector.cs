/*
 * A serializable value type holding an offset as a tangent component and a normal component, with
 * component-wise arithmetic and exact equality operators.
 */
using UnityEngine;

[System.Serializable]
public struct PathVector{

	[HideInInspector]
	public static PathVector zero = new PathVector(0, 0);

	public float tangentValue;
	public float normalValue;

	public PathVector(float tangentValue, float normalValue){
		this.tangentValue = tangentValue;
		this.normalValue = normalValue;
	}

	public static PathVector operator +(PathVector p1, PathVector p2){
		return new PathVector (p1.tangentValue + p2.tangentValue, p1.normalValue + p2.normalValue);
	}

	public static PathVector operator -(PathVector p1, PathVector p2){
		return new PathVector (p1.tangentValue - p2.tangentValue, p1.normalValue - p2.normalValue);
	}

	/// <summary>
	/// Scales both components by the same factor, so (2,3) * 2 gives (4,6).
	/// </summary>
	public static PathVector operator *(PathVector p, float m){
		return new PathVector (p.tangentValue * m, p.normalValue * m);
	}

	/// <summary>
	/// Divides each component by d; a d of zero follows float rules and yields infinity or NaN
	/// rather than throwing.
	/// </summary>
	public static PathVector operator /(PathVector p, float d){
		return new PathVector (p.tangentValue / d, p.normalValue / d);
	}

	/// <summary>
	/// Uses exact float comparison, so values that differ only by rounding count as unequal.
	/// </summary>
	public static bool operator ==(PathVector p1, PathVector p2){
		return (p1.tangentValue == p2.tangentValue && p1.normalValue == p2.normalValue);
	}

	public static bool operator !=(PathVector p1, PathVector p2){
		return (p1.tangentValue != p2.tangentValue || p1.normalValue != p2.normalValue);
	}

	public override string ToString(){

		// Formats as "(tangent,normal)", for example (1.5,2).
		return string.Format("({0},{1})", tangentValue, normalValue);
	}

	public override bool Equals(object obj){
		return base.Equals (obj);
	}

	public override int GetHashCode(){
		return base.GetHashCode ();
	}

}
