/// <summary>
/// Names of input and UI events, from key and click input to panel updates and the meteor button.
/// </summary>
public enum MessageID
{
    OnStart,
    OnStartScene,
    OnAxisKeyDown,
    OnAxisKeyUp,
    OnAxisKeyStay,
    OnClickObject,
    OnClickGround,
    OnUpdateEventBagPanel,
    OnUpdateEventQuickslotPanel,
    OnUpdateEventShopPanel,
    OnUpdateEventChattingPanel,
    OnUpdateEventSkillPanel,
    OnClickMeteorButton
}
