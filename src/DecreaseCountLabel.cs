/*
 * Animates a UILabel counting down from a start value to zero over a given time, then optionally
 * sends a message to a listener.
 */
using System.Collections;
using UnityEngine;

public class DecreaseCountLabel : MonoBehaviour
{
    private UILabel countLabel;

    // Use this for initialization
    private void Awake()
    {
        countLabel = GetComponent<UILabel>();
    }

    public IEnumerator StartCounter(int startValue, float playTime, GameObject endEventListener = null,
        string endFunction = "")
    {
        var currentTime = 0.0f;
        var currentValue = 0;

        while (currentTime < playTime)
        {
            // Linear interpolation truncated to int; for example, start 1000 with playTime 2 shows
            // 750 at 0.5 seconds.
            currentValue = (int) Mathf.Lerp(startValue, 0, currentTime / playTime);
            countLabel.text = currentValue.ToString("#,0");
            currentTime += Time.deltaTime;

            yield return null;
        }

        // The loop ends before the interpolation reaches zero, so the final value is set
        // explicitly.
        countLabel.text = "0";
        if (null != endEventListener)
            endEventListener.SendMessage(endFunction);
    }
}
