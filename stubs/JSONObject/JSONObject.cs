// Stand-in for the JSONObject asset: the type alone, since only a delegate in Delegates.cs names it.
public class JSONObject
{
}
