/*
 * Unity component owning the trophy list. EvaluatePlaceInRace sets Earned on every trophy whose
 * placeToReach equals the finishing place and raises OnEarnedTrophy for each; Save only raises
 * OnSave. The graph holds the list reference itself, not a copy.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using AdvancedInspector;


[AdvancedInspector(true)]
public class TrophiesModel : MonoBehaviour, ISavableGraph, ISerializableGraph{

	[Expandable(true)]
	public List<TrophyModel> trophyModels;

	public event Action<TrophyModel> OnEarnedTrophy;

	public void EvaluatePlaceInRace(int placeInRace){
		for (int i = 0; i < trophyModels.Count; i++) {
			TrophyModel trophyModel = trophyModels[i];
			// OnEarnedTrophy also fires for trophies already earned, since only the Earned setter
			// checks for a change.
			if(placeInRace == trophyModel.placeToReach){
				trophyModel.Earned = true;
				if(OnEarnedTrophy != null){
					OnEarnedTrophy(trophyModel);
				}
			}
		}
	}

	public int GetTrophyIndex(TrophyModel trophyModel){
		return trophyModels.IndexOf(trophyModel);
	}

	public event Action OnSave;
	
	public void Save() {
		if(OnSave != null){
			OnSave();
		}
	}

	public object GetSerializableGraph() {
		ThrophiesModelGraph graph = new ThrophiesModelGraph();
		graph.trophyModels = trophyModels;
		return graph;
	}

	public void SetSerializableGraph(object graph) {
		ThrophiesModelGraph throphiesModelGraph = (ThrophiesModelGraph) graph;
		trophyModels = throphiesModelGraph.trophyModels;
	}
}
