/// <summary>
/// Command names: spawning and moving objects, combat skills and UI refreshes; Null is what
/// ConvertToEnum returns for an unmatched name.
/// </summary>
public enum CommandID
{
    Null,
    SetScreenRect,
    AddDebugLine,
    CreateObject,
    DestroyObject,
    MoveObject,
    StopObject,
    Follow,
    Attack,
    Heal,
    Stun,
    Meteor,
    UpdatePlayerUIs,
    UpdateChattingPanel,
    Debug_CreateCircle
}
