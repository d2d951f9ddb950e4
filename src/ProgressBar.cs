/*
 * Shows a value against a maximum as a fill gauge plus a whole-number label; the Text and Gage
 * children are found on the first Set call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    private Text text;
    private Image gage;

    private bool isInitialized = false;

	private void Initialize()
    {
        if (isInitialized == true) { return; }

        text = transform.Find("Text").GetComponent<Text>();
        gage = transform.Find("Gage").GetComponent<Image>();

        isInitialized = true;
    }

    public void Set(float value, float max)
    {
        Initialize();
        
        // Example: value 30 and max 120 give a fill of 0.25 and the label "30/120"; F0 rounds, so
        // 29.6 shows as 30.
        gage.fillAmount = value / max;
        text.text = string.Format("{0:F0}/{1:F0}", value, max);
    }
}
