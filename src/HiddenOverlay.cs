/*
 * Fades a full-size Image by setting its alpha to the serialized color's alpha times Shown, after
 * zeroing the rect offsets so it fills its parent.
 */
using AdvancedInspector;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Image))]
public class HiddenOverlay : AbstractHiddenUI
{

	Image image;

	[SerializeField]
	[Inspect (-1)]
	Color originalColor;

	Color currentColor;

	float shown;

	[Inspect]
	void SetOriginalColor ()
	{
		GetImage ().color = originalColor;
	}

	void Awake ()
	{
		GetImage ();
	}

	Image GetImage ()
	{
		if (image == null) {
			image = GetComponent<Image> ();
			// The fade always scales the alpha of the serialized original color.
			currentColor = originalColor;
		}
		return image;
	}

	public override float Shown {
		get {
			return shown;
		}

		set {
			GetRectTransform ().offsetMax = Vector2.zero;
			GetRectTransform ().offsetMin = Vector2.zero;
			// For example, an original alpha of 0.8 and a value of 0.5 give 0.4.
			currentColor.a = originalColor.a * value;
			GetImage ().color = currentColor;
			shown = value;
		}
	}
}
