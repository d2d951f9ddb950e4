/*
 * Turns four on-screen arrow buttons into a direction that any code can read through the static
 * Axis. Pressing a button sets Axis to that button's unit vector. Releasing any of the buttons
 * sets it back to zero, so the last press wins and a single release stops movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class SimplePad : MonoBehaviour
{
    /// <summary>
    /// Static, so every pad in the scene shares it and readers need no reference to a pad.
    /// </summary>
    public static Vector2 Axis { get; private set; }

    private void Start()
    {
        var upButton = transform.Find("Up Button").GetComponent<EventTrigger>();
        var downButton = transform.Find("Down Button").GetComponent<EventTrigger>();
        var leftButton = transform.Find("Left Button").GetComponent<EventTrigger>();
        var rightButton = transform.Find("Right Button").GetComponent<EventTrigger>();

        AddTrigger(upButton, EventTriggerType.PointerDown, () => SetAxis(Vector2.up));
        AddTrigger(downButton, EventTriggerType.PointerDown, () => SetAxis(Vector2.down));
        AddTrigger(leftButton, EventTriggerType.PointerDown, () => SetAxis(Vector2.left));
        AddTrigger(rightButton, EventTriggerType.PointerDown, () => SetAxis(Vector2.right));

        // Example: holding Up and then pressing Right gives (1,0); letting go of Right gives (0,0)
        // even while Up is still held.
        AddTrigger(upButton, EventTriggerType.PointerUp, () => SetAxis(Vector2.zero));
        AddTrigger(downButton, EventTriggerType.PointerUp, () => SetAxis(Vector2.zero));
        AddTrigger(leftButton, EventTriggerType.PointerUp, () => SetAxis(Vector2.zero));
        AddTrigger(rightButton, EventTriggerType.PointerUp, () => SetAxis(Vector2.zero));
    }

    private void SetAxis(Vector2 value)
    {
        Axis = value;
    }

    private void AddTrigger(EventTrigger trigger, EventTriggerType type, Action action)
    {
        var entry = new EventTrigger.Entry();
        entry.eventID = type;
        // The event data is dropped so that plain parameterless actions can be registered.
        entry.callback.AddListener(e => action());
        trigger.triggers.Add(entry);
    }
}
