using UnityEngine;
using UnityEngine.UI;

public class Touchable : Text {

	// Use this for initialization
	protected override void Awake () {
        
        // Awake only forwards to Text, so startup behaves exactly as it does for Text.
        base.Awake();
    }
    
}
