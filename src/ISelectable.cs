/// <summary>
/// Selection callbacks dispatched by SelectionHelper.
/// </summary>
public interface ISelectable
{
    void OnSelect();

    void OnDeselect();
}
