/// <summary>
/// Two states an actor can be in: standing idle or moving.
/// </summary>
public enum ActionState
{
	Idle,
	Move
}
