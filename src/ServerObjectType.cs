/// <summary>
/// Kinds of server-side object: none, or an actor.
/// </summary>
public enum ServerObjectType
{
	None,
	Actor
}
