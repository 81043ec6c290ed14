/*
 * Shortcut that forwards a JSON string to JSONNode.Parse and returns the parsed node.
 */
namespace SimpleJSON
{
    public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
