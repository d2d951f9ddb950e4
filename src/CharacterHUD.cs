/*
 * Keeps a floating name plate over a world object. Set fills in the title, health bar and target
 * marker and stores the object to follow; from then on Update places the plate half a unit above
 * that object every frame. ShowStunEffect shows a stun icon for a given number of seconds. The
 * child UI parts are looked up on the first Set call, so Set works whenever it is first called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CharacterHUD : MonoBehaviour
{
    private Transform target;
    private Text title;
    private ProgressBar hpBar;
    private Image targetMark;
    private Image stunEffect;
    private RectTransform rectTransform;

    private Vector3 positionOffset;
    private bool isInitialized;
    
	private void Update()
    {
	    // With no target set yet, the plate stays where it is.
	    if(target != null)
        {
            transform.position = target.position + positionOffset;
        }
	}

    private void Initialize()
    {
        // This guard makes later Set calls skip the child lookups; each Find expects the named
        // child to exist.
        if(isInitialized == true) { return; }

        title = transform.Find("Title").GetComponent<Text>();
        hpBar = transform.Find("HP Bar").GetComponent<ProgressBar>();
        targetMark = transform.Find("Target Mark").GetComponent<Image>();
        stunEffect = transform.Find("Stun Effect").GetComponent<Image>();
        stunEffect.enabled = false;

        positionOffset = new Vector3(0, 0.5f, 0);

        isInitialized = true;
    }

    public void Set(Transform target, string title, float hp, float hpMax, bool isTarget = false)
    {
        Initialize();
        
        this.target = target;
        this.title.text = title;
        hpBar.Set(hp, hpMax);
        targetMark.enabled = isTarget;
    }

    public void ShowStunEffect(float time)
    {
        // A new call replaces the running one, so the effect shows for its own full time.
        StopAllCoroutines();
        StartCoroutine(ShowStunEffectCoroutine(time));
    }

    private IEnumerator ShowStunEffectCoroutine(float time)
    {
        stunEffect.enabled = true;
        yield return new WaitForSeconds(time);
        stunEffect.enabled = false;
    }
}
