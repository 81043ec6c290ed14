// TODO: pattern whose items all come from one pools group.
public class OverallPoolPattern : ItemsPattern
{
    public string poolsGroupID;
}
