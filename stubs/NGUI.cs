// Stand-in for NGUI (UI library): the widgets, button, grid, tweens and EventDelegate the scripts call.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
    public bool fitWidth;
    public bool fitHeight;
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }
}

// A tap runs onClick while the button is enabled.
public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

// As in NGUI, the grid's list is made from the transform's children on each call, so removing a
// child from it leaves the transform (and the next GetChild) alone.
public class UIGrid : MonoBehaviour
{
    public bool repositionNow;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            list.Add(transform.GetChild(i));
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        return GetChildList()[index];
    }

    public bool RemoveChild(Transform t)
    {
        return GetChildList().Remove(t);
    }
}

// No animation: resetting shows the start, playing forward shows the end.
public abstract class UITweener : MonoBehaviour
{
    protected abstract void Sample(bool finished);

    public void ResetToBeginning()
    {
        Sample(false);
    }

    public void PlayForward()
    {
        Sample(true);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(bool finished)
    {
        transform.localScale = finished ? to : from;
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return (GameObject)Object.Instantiate(prefab, parent.transform);
    }
}

// Calls a method of a target by name with the parameters' objects; kept in plain fields so that
// Instantiate remaps them into the copy.
[System.Serializable]
public class EventDelegate
{
    [System.Serializable]
    public class Parameter
    {
        public Object obj;
    }

    private MonoBehaviour mTarget;
    private string mMethodName;
    private Parameter[] mParameters;

    // Used by the engine when it copies the delegate.
    private EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// One entry per parameter of the method, made on first use.
    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null)
            {
                MethodInfo method = FindMethod();
                mParameters = new Parameter[method == null ? 0 : method.GetParameters().Length];
                for (int i = 0; i < mParameters.Length; i++)
                {
                    mParameters[i] = new Parameter();
                }
            }
            return mParameters;
        }
        set { mParameters = value; }
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        list.Add(del);
    }

    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Execute();
        }
    }

    public bool Execute()
    {
        if (mTarget == null)
        {
            return false;
        }
        MethodInfo method = FindMethod();
        object[] args = new object[method.GetParameters().Length];
        for (int i = 0; i < args.Length; i++)
        {
            args[i] = parameters[i].obj;
        }
        Engine.Invoke(method, mTarget, args);
        return true;
    }

    private MethodInfo FindMethod()
    {
        if (mTarget == null)
        {
            return null;
        }
        return mTarget.GetType().GetMethod(mMethodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }
}
