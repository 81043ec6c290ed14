using UnityEngine;
using AdvancedInspector;

/// <summary>
/// Lo utilizo para hacer que los objetos se muevan. 
/// Su propósito es poder hacer modificaciones generalizadas sobre el transform, por ejemplo fijarlo en el suelo.
/// </summary>
[AdvancedInspector (true)]
public class KinematicObject : MonoBehaviour
{

	/// <summary>
	/// Units per second in x, y and z.
	/// </summary>
	[Tooltip ("Units per second in x, y and z.")]
	public Vector3 speed;

	/// <summary>
	/// Units per second squared in x, y and z.
	/// </summary>
	[Tooltip ("Units per second squared in x, y and z.")]
	public Vector3 acceleration;

	/// <summary>
	/// Where is the ground in the y axis?
	/// </summary>
	[Tooltip ("Where is the ground in the y axis?")]
	[Inspect ("UseGround")]
	public float ground;

	bool isGrounded;

	/// <summary>
	/// The speed multiplier. Delta time is multiplied by this number.
	/// </summary>
	[Tooltip ("The speed multiplier. Delta time is multiplied by this number.")]
	public float speedMultiplier = 1f;

	/// <summary>
	/// Use the ground or not
	/// </summary>
	[Tooltip ("Use the ground or not")]
	public bool useGround = true;

	/// <summary>
	/// How far from the ground this object must be, in order to be not grounded?
	/// </summary>
	[Tooltip ("How far from the ground this object must be, in order to be not grounded?")]
	[Inspect ("UseGround")]
	public float groundedTolerance = .1f;

	bool UseGround ()
	{
		return useGround;
	}

	public bool IsGrounded {
		get {
			return isGrounded;
		}
	}

	/// <summary>
	/// When false, neither position, speed nor IsGrounded changes.
	/// </summary>
	public bool update = true;

	void Update ()
	{
		if (update) {
			// speedMultiplier scales both the movement and the change in speed; 0 freezes the
			// object.
			float dt = Time.deltaTime * speedMultiplier;

			// Position uses the speed from before this frame's acceleration. With speed 0,
			// acceleration -10 and dt 0.1, the object stays put this frame and speed becomes -1.
			Vector3 pos = transform.position + speed * dt;
			speed += acceleration * dt;

			if (useGround && pos.y < ground) {
				pos.y = ground;
				// Resetting speed.y stops downward speed from building up while the object rests
				// on the ground.
				speed.y = 0f;
			}

			// The band is open at both ends. After the clamp above, pos.y equals ground, which
			// always counts as grounded.
			if (pos.y > ground - groundedTolerance && pos.y < ground + groundedTolerance) {
				isGrounded = true;
			} else {
				isGrounded = false;
			}

			transform.position = pos;
		}
	}

	/// <summary>
	/// IsGrounded is not updated here; it changes on the next Update.
	/// </summary>
	public void ResetToGround ()
	{
		Vector3 pos = transform.position;
		pos.y = ground;
		speed.y = 0f;
		transform.position = pos;
	}


}
