using UnityEngine;

/// <summary>
/// Small NGUI conveniences.
/// </summary>
public static class UIHelper
{
    /// <summary>
    /// A tap on button calls target's method with the given (non-null) parameters.
    /// </summary>
    public static void AddOnClickEventForNGUI(MonoBehaviour target, UIButton button, string method, Object param1, Object param2)
    {
        EventDelegate eventDelegate = new EventDelegate(target, method);
        if (param1 != null)
            eventDelegate.parameters[0].obj = param1;
        if (param2 != null)
            eventDelegate.parameters[1].obj = param2;
        EventDelegate.Add(button.onClick, eventDelegate);
    }

    /// <summary>
    /// Replays the object's tween (and its children's) from the start.
    /// </summary>
    public static void ResetForwardTweener(GameObject go, bool includeChildren = false)
    {
        UITweener tweener = go.GetComponent<UITweener>();
        if (tweener != null)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }

        if (includeChildren)
        {
            for (int i = 0; i < go.transform.childCount; i++)
                ResetForwardTweener(go.transform.GetChild(i).gameObject, true);
        }
    }
}
