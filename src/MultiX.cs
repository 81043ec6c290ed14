/*
 * A MonoMultiton subtype that only adds a public string id field.
 */
using UnityEngine;

public class MultiX : MonoMultiton<MultiX> {
	public string id;
}
