/*
 * Each frame while playing, writes the items model's segment name for the traveler's current
 * tangent position into this object's Text, and shows a placeholder message otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SegmentDebugText : MonoBehaviour
{
	public GameController gameModel;
	public TerrainSequenceTraveler mainTraveler;

	private Text debugText;
	
	// Use this for initialization
	void Start ()
    {
		debugText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		// Does nothing until Start has found a Text and a game controller is assigned.
		if (debugText != null && gameModel != null)
		{
			if (mainTraveler == null)
			{
				debugText.text = "Hook up wok traveler in Scene";
			}
			else if (gameModel.gameSession.CurrentState == GameStateID.Playing)
			{
				PathVector pos = mainTraveler.GetPositionInSequence();
				debugText.text = gameModel.itemsModel.GetCurrentSegment(pos.tangentValue);
			}
			else
			{
				debugText.text = "Waiting for segment to start";
			}
		}
	}
}
