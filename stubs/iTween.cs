// Stand-in for the iTween plug-in: each tween is an iTween component on the tweened object while
// it runs, moves the object's world position or fades the colour of its Graphics (and its
// children's), then removes itself and sends its oncomplete message. Tweens are linear. A new
// tween of the same kind on an object replaces the running one.
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    string kind;
    bool relative, begun;
    Vector3 from, to;
    Graphic[] graphics;
    Color[] fromColors;
    Color toColor;
    float time, elapsed;
    string oncomplete;
    GameObject oncompletetarget;

    public static void MoveTo(GameObject target, Vector3 position, float time) =>
        Begin(target, "move", false, time, null, null).to = position;

    /// <summary>Keys (any case): position, time, oncomplete, oncompletetarget.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var keys = args.Keys.Cast<object>().ToDictionary(k => k.ToString().ToLowerInvariant(), k => args[k]);
        keys.TryGetValue("oncompletetarget", out object onTarget);
        keys.TryGetValue("oncomplete", out object onComplete);
        float t = keys.TryGetValue("time", out object tv) ? System.Convert.ToSingle(tv) : 1f;
        Begin(target, "move", false, t, onComplete as string, onTarget as GameObject ?? target).to = (Vector3)keys["position"];
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time) =>
        Begin(target, "move", true, time, null, null).to = amount;

    public static void ColorTo(GameObject target, Color color, float time) =>
        Begin(target, "color", false, time, null, null).toColor = color;

    public static void Stop(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) DestroyImmediate(t);
    }

    static iTween Begin(GameObject target, string kind, bool relative, float time, string oncomplete, GameObject oncompletetarget)
    {
        foreach (var t in target.GetComponents<iTween>()) if (t.kind == kind) DestroyImmediate(t);
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.relative = relative;
        tween.time = time;
        tween.oncomplete = oncomplete;
        tween.oncompletetarget = oncompletetarget;
        return tween;
    }

    void Update()
    {
        if (!begun)
        {
            begun = true;
            from = transform.position;
            if (relative) to = from + to;
            graphics = GetComponentsInChildren<Graphic>(true);
            fromColors = graphics.Select(g => g.color).ToArray();
        }
        elapsed += Time.deltaTime;
        float k = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        if (kind == "move") transform.position = Vector3.Lerp(from, to, k);
        else
            for (int i = 0; i < graphics.Length; i++) graphics[i].color = Color.Lerp(fromColors[i], toColor, k);
        if (k < 1) return;
        DestroyImmediate(this);
        if (oncomplete != null && oncompletetarget) oncompletetarget.SendMessage(oncomplete);
    }
}
