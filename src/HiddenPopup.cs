/*
 * Slides a panel by lerping its rect offsets from one screen height below to zero, driven by Shown
 * passed through animationCurve.
 */
using AdvancedInspector;
using UnityEngine;

/// <summary>
/// Sample implementation of AbstractHiddenUI, this one is centered up and down.
/// </summary>
[AdvancedInspector (true)]
public class HiddenPopup : AbstractHiddenUI
{

	Vector2 HiddenOffsetMax {

		get {
			return Vector2.down * screenResolution.y;
		}
	}

	Vector2 HiddenOffsetMin {

		get {
			return Vector2.down * screenResolution.y;
		}
	}

	float shown;

	Vector2 shownOffsetMax = Vector2.zero;

	Vector2 shownOffsetMin = Vector2.zero;

	public override float Shown {

		get {
			return shown;
		}

		set {
			// Vector2.Lerp clamps the curve output to 0..1, so 0 leaves the panel fully below and
			// 1 puts it in place.
			GetRectTransform ().offsetMax = Vector2.Lerp (HiddenOffsetMax, shownOffsetMax, animationCurve.Evaluate (value));
			GetRectTransform ().offsetMin = Vector2.Lerp (HiddenOffsetMin, shownOffsetMin, animationCurve.Evaluate (value));
			shown = value;
		}
	}


}
