/// <summary>
/// A UI object that can be shown and hidden. Show is also called while the object is inactive,
/// so it must activate it.
/// </summary>
public interface IHiddenObject
{
    void Show();

    void Hide();
}
