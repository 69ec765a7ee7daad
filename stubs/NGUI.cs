// Stand-in for the NGUI UI kit: widgets that hold their text, sprite, fill and alpha, buttons that
// run their onClick list, a grid and the tweeners, with only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1;

    public void MakePixelPerfect()
    {
    }
}

public class UIAtlas : MonoBehaviour
{
}

public class EventDelegate
{
    Action callback;

    public EventDelegate(Action callback)
    {
        this.callback = callback;
    }

    public void Execute()
    {
        callback();
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (isEnabled)
            foreach (EventDelegate d in onClick.ToList()) d.Execute();
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200;

    /// <summary>
    /// Lays the active children out in a row.
    /// </summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
            child.localPosition = new Vector3(cellWidth * i++, 0, 0);
    }
}

public static class NGUITools
{
    public static Camera FindCameraForLayer(int layer)
    {
        return Camera.main;
    }
}

/// <summary>
/// Moves its value from the start to the end over duration in Update, then stops.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 0.2f;
    float factor;

    protected abstract void Apply(float f);
    protected abstract void From();

    public void ResetToBeginning()
    {
        factor = 0;
        Apply(0);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        factor = Mathf.Min(1, factor + Time.deltaTime / duration);
        Apply(factor);
        if (factor >= 1) enabled = false;
    }

    /// <summary>
    /// The tweener on go, added when it has none.
    /// </summary>
    protected static T Get<T>(GameObject go) where T : UITweener, new()
    {
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// Runs from the current value to the end; duration 0 sets it at once.
    /// </summary>
    protected void Run(float duration)
    {
        From();
        this.duration = duration;
        factor = 0;
        if (duration <= 0)
        {
            Apply(1);
            enabled = false;
        }
        else enabled = true;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);
    protected override void Apply(float f) => transform.localScale = Vector3.Lerp(from, to, f);
    protected override void From() => from = transform.localScale;
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float f) => transform.localPosition = Vector3.Lerp(from, to, f);
    protected override void From() => from = transform.localPosition;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Get<TweenPosition>(go);
        tween.to = pos;
        tween.Run(duration);
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    protected override void Apply(float f) => GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, f);
    protected override void From() => from = GetComponent<UIWidget>().alpha;
}

public class TweenFill : UITweener
{
    public float from = 1, to = 1;
    protected override void Apply(float f) => GetComponent<UISprite>().fillAmount = Mathf.Lerp(from, to, f);
    protected override void From() => from = GetComponent<UISprite>().fillAmount;

    public static TweenFill Begin(GameObject go, float duration, float fill)
    {
        TweenFill tween = Get<TweenFill>(go);
        tween.to = fill;
        tween.Run(duration);
        return tween;
    }
}
