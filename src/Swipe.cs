/*
 * Reports one swipe angle per touch from the first touch only. At Began it records position and
 * time. On the first Moved frame it measures the direction, sends the angle in degrees to this
 * GameObject's OnSwipe methods and the OnSwipe event, and sets invoked. invoked blocks further
 * reports until the touch ends or is cancelled.
 */
using UnityEngine;
using UnityEngine.Events;

public class Swipe : MonoBehaviour {

	[System.Serializable]
	public class SwipeEvent : UnityEvent<float>{}

	public SwipeEvent OnSwipe;

	Vector2 beginPosition;
	Vector2 endPosition;

	float beginTime;
	float endTime;

	bool invoked;

	void Start()
	{

	}
	// Update is called once per frame
	void Update () {

		if(Input.touches.Length > 0)
		{
			Touch touch = Input.GetTouch(0);

			switch(touch.phase)
			{
				case TouchPhase.Began:

				beginPosition = touch.position;
				beginTime = Time.time;

				break;

				case TouchPhase.Moved:

				if(!invoked)
				{

					endPosition = touch.position;
					endTime = Time.time;


					Vector2 dir = endPosition - beginPosition;
					float elapsedTime = endTime - beginTime;
					float magnitude = dir.magnitude;

					// When distance is 0 the speed is 0; when time is also 0 it is NaN. Neither
					// passes the speed > 0 check, so no angle is sent.
					float speed = magnitude / elapsedTime;

					if(speed > 0)
					{
						// Degrees from the screen x axis, in -180 to 180. A move of (3, 3) gives
						// 45.
						float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
						SendMessage("OnSwipe", angle, SendMessageOptions.DontRequireReceiver);
						OnSwipe.Invoke(angle);
					}

					invoked = true;

				}

				break;

				case TouchPhase.Ended:
				case TouchPhase.Canceled:

				invoked = false;

				break;

				default:
				break;




			}
		}
	}
}
