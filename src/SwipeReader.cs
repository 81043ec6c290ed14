using UnityEngine;
using UnityEngine.UI;

public class SwipeReader : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Prints the raw swipe angle into the attached Text.
	/// </summary>
	public void SetEulerAngle(float angle)
	{
		GetComponent<Text>().text = angle.ToString();
	}
}
