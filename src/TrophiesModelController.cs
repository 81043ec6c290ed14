/*
 * Empty component that requires an AchievementsModel on the same GameObject.
 */
using UnityEngine;

[RequireComponent (typeof (AchievementsModel))]
public class TrophiesModelController : MonoBehaviour {

}
