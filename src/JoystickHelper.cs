/*
 * Builds BBInput, a table from action names to Unity input names chosen by the first joystick name
 * Unity reports, and sets static flags describing that layout. A recognized controller gets its
 * own names, any other controller a generic set, both plus keyboard entries under _K names; with
 * no controller the table holds keyboard names only. DebugInputs separately logs joystick button
 * presses.
 */
using UnityEngine;
using AdvancedInspector;
using System.Collections.Generic;
public static class JoystickHelper {

	/// <summary>
	/// Public layout flags. SetupInputs changes all of them except debugButtons when no controller
	/// is found, and all but debugButtons and useSecondPauseButton when one is.
	/// </summary>
	public static bool isControllerConnected = false;
	public static bool debugButtons = true;
	public static bool useStickSpeed = true;
	public static bool usesAxisPadSpeed = true;
	public static bool useSecondHit = true;
	public static bool usesAxisSecondHit = false;
	public static bool useSecondPauseButton = false;
    /// <summary>
    /// Maps action names such as Submit, Jump or Speed, plus keyboard variants ending in _K, to the
    /// input names to read for them. It is null until SetupInputs runs.
    /// </summary>
    public static Dictionary<string, string> BBInput;




    /// <summary>
    /// A new table is created on each call, so calling it again rebuilds the layout instead of
    /// failing on duplicate keys from Add. Returns true when a controller layout was built and
    /// false for the keyboard layout.
    /// </summary>
    public static bool SetupInputs() {
		BBInput = new Dictionary<string, string> ();
		// Only the first reported joystick name decides the layout; if there is none or it is
		// empty, the keyboard branch runs.
		if (Input.GetJoystickNames ().Length > 0 && Input.GetJoystickNames () [0] != string.Empty) {
			useStickSpeed = true;
			useSecondHit = true;
			for (int i = 0; i < UnityEngine.Input.GetJoystickNames ().Length; i++) {
				Debug.Log (UnityEngine.Input.GetJoystickNames () [i]);
			}
			// Names are matched exactly; each branch, the fallback included, fills Submit, Cancel,
			// Vertical, Pause, Jump, Hit, Hit2 and Speed with that device's input names.
			if (UnityEngine.Input.GetJoystickNames () [0] == "Microsoft X360Controller") {
				Debug.Log ("Setting Input for: " + UnityEngine.Input.GetJoystickNames () [0] );
				BBInput.Add ("Submit","Joy1Button13");
				BBInput.Add ("Cancel","Joy1Button12");
				BBInput.Add ("Vertical", "Joy1Axis_Vertical_0_1_InvAxis");
				BBInput.Add ("Pause","Joy1Button4");
				BBInput.Add ("Jump","Joy1Button11");
				BBInput.Add ("Hit","Joy1Button8");
				usesAxisSecondHit = true;
				BBInput.Add ("Hit2","Joy1Axis5");
				usesAxisPadSpeed = false;
				// useStickSpeed is true here, set above, and usesAxisPadSpeed was just set false,
				// so Speed gets the stick axis name.
				if (useStickSpeed) {
					if (!usesAxisPadSpeed) {
						BBInput.Add ("Speed", "Joy1Axis_Horizontal_2_3");
					}
				} else {
					BBInput.Add ("Speed", "Joy1Buttons_2_3");
				}
			} else if (UnityEngine.Input.GetJoystickNames () [0] == "©Microsoft Corporation Xbox 360 Wired Controller" || UnityEngine.Input.GetJoystickNames () [0] == "©Microsoft Corporation Xbox 360 Wireless Controller") {
				Debug.Log ("Setting Input for: " + UnityEngine.Input.GetJoystickNames () [0] );
				BBInput.Add ("Submit","Joy1Button18");
				BBInput.Add ("Cancel","Joy1Button17");
				BBInput.Add ("Vertical", "Joy1Axis_Vertical_6_5_InvAxis");
				BBInput.Add ("Pause","Joy1Button9");
				BBInput.Add ("Jump","Joy1Button16");
				BBInput.Add ("Hit","Joy1Button13");
				usesAxisSecondHit = true;
				BBInput.Add ("Hit2","Joy1Axis5");
				usesAxisPadSpeed = false;
				if (useStickSpeed) {
					if (!usesAxisPadSpeed) {
						BBInput.Add ("Speed", "Joy1Axis_Horizontal_7_8");
					}
				} else {
					BBInput.Add ("Speed", "Joy1Buttons_7_8");
				}
			}else if (UnityEngine.Input.GetJoystickNames () [0] == "Controller (XBOX One For Windows)") {
				Debug.Log ("Setting Input for: " + UnityEngine.Input.GetJoystickNames () [0] );
				BBInput.Add ("Submit","Joy1Button2");
				BBInput.Add ("Cancel","Joy1Button1");
				BBInput.Add ("Vertical", "Joy1Axis_Vertical_Inv_7thAxis");
				BBInput.Add ("Pause","Joy1Button7");
				BBInput.Add ("Jump","Joy1Button0");
				BBInput.Add ("Hit","Joy1Button4");
				usesAxisSecondHit = true;
				BBInput.Add ("Hit2","Joy1Axis3");
				// Here usesAxisPadSpeed is set true and the inner Speed test checks for true, so
				// Speed again gets the stick axis name.
				usesAxisPadSpeed = true;
				if (useStickSpeed) {
					if (usesAxisPadSpeed) {
						BBInput.Add ("Speed", "Joy1_Horizontal_6thAxis");
					}
				} else {
					BBInput.Add ("Speed", "Joy1Axis6");
				}

			}else if (UnityEngine.Input.GetJoystickNames () [0] == "Controller (XBOX 360 For Windows)") {
				Debug.Log ("Setting Input for: " + UnityEngine.Input.GetJoystickNames () [0]);
				BBInput.Add ("Submit", "Joy1Button2");
				BBInput.Add ("Cancel", "Joy1Button1");
				BBInput.Add ("Vertical", "Joy1Axis_Vertical_Inv_7thAxis");
				BBInput.Add ("Pause", "Joy1Button7");
				BBInput.Add ("Jump", "Joy1Button0");
				BBInput.Add ("Hit", "Joy1Button4");
				usesAxisSecondHit = true;
				BBInput.Add ("Hit2", "Joy1Axis3");
				usesAxisPadSpeed = true;
				if (useStickSpeed) {
					if (usesAxisPadSpeed) {
						BBInput.Add ("Speed", "Joy1_Horizontal_6thAxis");
					}
				} else {
					BBInput.Add ("Speed", "Joy1Axis6");
				}

			}else{
				Debug.Log ("Setting Input for: " + UnityEngine.Input.GetJoystickNames () [0]);
				BBInput.Add ("Submit", "Joy1Button0");
				BBInput.Add ("Cancel", "Joy1Button2");
				BBInput.Add ("Vertical", "Joy1Axis_Vertical_6thAxis_Inv");
				BBInput.Add ("Pause", "Joy1Button9");
				BBInput.Add ("Jump", "Joy1Button1");
				BBInput.Add ("Hit", "Joy1Button4");
				usesAxisSecondHit = false;
				BBInput.Add ("Hit2", "Joy1Button6");
				usesAxisPadSpeed = true;
				if (useStickSpeed) {
					if (usesAxisPadSpeed) {
						BBInput.Add ("Speed", "Joy1_Horizontal_5thAxis");
					}
				} else {
					BBInput.Add ("Speed", "Joy1Axis5");
				}

							}

			// Keyboard entries under _K names are added for every controller layout, so keyboard
			// input can be read alongside the pad.
			BBInput.Add ("Submit_K","Return");
			BBInput.Add ("Cancel_K","Backspace");
			BBInput.Add ("Jump_K","Space");
			BBInput.Add ("Hit_K","Q");
			BBInput.Add ("Pause_K","P");
			BBInput.Add ("Pause2_K","Escape");
			BBInput.Add ("Vertical_K","Vertical");
			BBInput.Add ("Speed_K","Horizontal");


            isControllerConnected = true;
            return true;
		} else {
			// With no controller, the plain action names map to keyboard inputs too; this layout
			// adds no Hit2, Submit_K, Cancel_K or Vertical_K entry.
			Debug.Log ("No Controller Detected");
			Debug.Log ("Setting Input for: Keyboard");
			BBInput.Add ("Submit","Return");
			BBInput.Add ("Cancel","Backspace");
			BBInput.Add ("Jump","Space");
			BBInput.Add ("Jump_K","Space");
			BBInput.Add ("Hit","Q");
			BBInput.Add ("Hit_K","Q");
			BBInput.Add ("Pause","P");
			BBInput.Add ("Pause_K","P");
			BBInput.Add ("Pause2_K","Escape");
			BBInput.Add ("Vertical", "Vertical");
			usesAxisPadSpeed = true;
			BBInput.Add ("Speed", "Horizontal");
			BBInput.Add ("Speed_K","Horizontal");

			usesAxisSecondHit = false;
			useSecondHit = false;
			useStickSpeed = false;
			useSecondPauseButton = false;

			isControllerConnected = false;
		}

        return false;
	}
	/// <summary>
	/// Logs which of joystick buttons 0 to 19 went down this frame while debugButtons is set;
	/// GetKeyDown only reports the frame of the press, so this must be called every frame to catch
	/// them.
	/// </summary>
	public static void DebugInputs(){
		if (debugButtons) {
			if (Input.GetKeyDown(KeyCode.JoystickButton0)){
				Debug.Log ("button 0");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton1)){
				Debug.Log ("button 1");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton2)){
				Debug.Log ("button 2");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton3)){
				Debug.Log ("button 3");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton4)){
				Debug.Log ("button 4");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton5)){
				Debug.Log ("button 5");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton6)){
				Debug.Log ("button 6");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton7)){
				Debug.Log ("button 7");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton8)){
				Debug.Log ("button 8");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton9)){
				Debug.Log ("button 9");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton10)){
				Debug.Log ("button 10");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton11)){
				Debug.Log ("button 11");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton12)){
				Debug.Log ("button 12");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton13)){
				Debug.Log ("button 13");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton14)){
				Debug.Log ("button 14");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton15)){
				Debug.Log ("button 15");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton16)){
				Debug.Log ("button 16");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton17)){
				Debug.Log ("button 17");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton18)){
				Debug.Log ("button 18");
			}
			if (Input.GetKeyDown(KeyCode.JoystickButton19)){
				Debug.Log ("button 19");
			}
		}
	}
}
