/// <summary>
/// Position of the current page of a Pager; None raises no event.
/// </summary>
public enum PageType
{
    None = 0,
    First,
    Middle,
    Last
}
