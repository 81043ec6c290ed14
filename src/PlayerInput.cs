/*
 * Turns the Jump button, joystick button 0 and a pause key into press, release and pause events.
 * The isPressed flag makes each press and release fire once, even when several sources report the
 * same state.
 */
using UnityEngine;
using System;

public class PlayerInput : MonoBehaviour
{
    public KeyCode pauseResumeKey = KeyCode.P;

    public event Action OnPress;

    public event Action OnRelease;

    public event Action OnPauseResume;

    bool isPressed;

    void OnDestroy()
    {
        OnPress = null;
        OnRelease = null;
        OnPauseResume = null;
    }

    void Update()
    {
        // Jump button from input manager
        if (Input.GetButtonDown("Jump"))
        {
            Press();
        }
        if (Input.GetButtonUp("Jump"))
        {
            Release();
        }

        // Pause/Resume
        if (Input.GetKeyDown(pauseResumeKey))
        {
            PauseResume();
        }

        // Joystick button 0
        if (Input.GetKey(KeyCode.JoystickButton0))
        {
            // GetKey is true on every frame the button is held, but Press returns early while
            // already pressed, so holding raises OnPress once.
            Press();
        }
        if (Input.GetKeyUp(KeyCode.JoystickButton0))
        {
            Release();
        }
    }

    public bool IsPressed
    {
        get { return isPressed; }
    }

    /// <summary>
    /// Public so other code can drive the same state; Press while pressed or Release while released
    /// does nothing.
    /// </summary>
    public void Press()
    {
        if (!isPressed)
        {
            isPressed = true;

            if (OnPress != null)
                OnPress();
        }
    }

    public void Release()
    {
        if (isPressed)
        {
            isPressed = false;

            if (OnRelease != null)
                OnRelease();
        }
    }

    public void PauseResume()
    {
        if (OnPauseResume != null)
            OnPauseResume();
    }
}
