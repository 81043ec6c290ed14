/*
 * Overlay UI whose whole behaviour comes from AppSessionUI, shown and hidden through a required
 * HiddenUI component.
 */
using UnityEngine;

using UnityEngine.UI;

using AdvancedInspector;

[RequireComponent(typeof(HiddenUI))]
public class AppOverlayController : AppSessionUI
{
}
