/*
 * Server-driven actor with HP and a timed stun. Die clears the target mark if this actor was
 * targeted, drops an optional grave prefab at its position and destroys itself. Stun holds IsStun
 * true for StunTime seconds through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameActor : ServerObject {
    public bool IsStun { get; private set; }
    public float StunTime { get; private set; }
    public float HP;
    public float HPMax;
    public GameObject Grave;

    public void Die() {
        if (GameController.Instance.IsTarget(this)) {
            GameController.Instance.DisappearTargetMark();
        }

        if (Grave != null) {
            GameObject.Instantiate(Grave, transform.position, Quaternion.identity);
        }
        // Destroy removes the object and its running coroutines together.
        Destroy(gameObject);
    }

    public void Stun(float time) {
        StunTime = time;
        // A new stun replaces the one running, so it lasts its own full time.
        StopAllCoroutines();
        StartCoroutine(StunCoroutine());
    }
    
    private IEnumerator StunCoroutine() {
        IsStun = true;
        yield return new WaitForSeconds(StunTime);
        IsStun = false;
    }
}
