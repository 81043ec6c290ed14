/*
 * Unity component that needs an SFXManager on the same object; a SoundFXChanged notification is
 * passed on to UpdateSoundFX.
 */
using UnityEngine;

[RequireComponent(typeof(SFXManager))]
public class SoundFXController_ : MonoBehaviour
{
	#region Unity events
	void Awake()
	{
		
	}
	
	void Start()
	{

	}

	void OnDestroy()
	{
		
	}
	#endregion
	#region SoundFX events
	void SoundFXChanged()
	{
		UpdateSoundFX();
	}
	#endregion
	#region Helper methods
	void UpdateSoundFX()
	{

	}
	#endregion
}
