/*
 * Declares the app canvas as a MonoSingleton subtype with no members of its own.
 */
using UnityEngine;

public class AppCanvas : MonoSingleton<AppCanvas> {

}
