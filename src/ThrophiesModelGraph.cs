/*
 * Serializable wrapper holding the trophy list for saving and loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ThrophiesModelGraph {

	public List<TrophyModel> trophyModels;

}
