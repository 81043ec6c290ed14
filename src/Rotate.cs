using UnityEngine;

public class Rotate : MonoBehaviour {

	Vector3 angle;
	// Use this for initialization
	void Start () {
		angle = this.transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
        // 100 degrees per second: a 0.02 s frame adds 2 degrees.
        angle.y += Time.deltaTime * 100;
		this.transform.eulerAngles = angle;
	}
}
