/// <summary>
/// Plain AbstractHiddenUI: Shown is only stored, so the object simply appears and disappears.
/// </summary>
public class HiddenUI : AbstractHiddenUI
{
    float shown;

    public override float Shown
    {
        get { return shown; }
        set { shown = value; }
    }
}
