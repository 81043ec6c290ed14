using UnityEngine;

public class TestErnedTrophy : MonoBehaviour {
	public GameObject TestMe;

	// Use this for initialization
	void Start () {
		// The object is activated before ShowTrophy so the trophy UI is live when it is filled in.
		TestMe.SetActive(true);
		TestMe.GetComponent<EarnedTrophyUI>().ShowTrophy(1, "please", "simplify");	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
