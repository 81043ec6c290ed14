/// <summary>
/// Empty abstract base that only carries the inspector attribute for subclasses.
/// </summary>
[AdvancedInspector.AdvancedInspectorAttribute(true)]
public abstract class DerivedBase : AdvancedInspector.ComponentMonoBehaviour
{
}
