/*
 * Contract for UI panels that redraw themselves from a GameController content object.
 */
using UnityEngine;

public interface IUpdateUI
{
    void UpdateUI(GameController.UIContentData content);
}
