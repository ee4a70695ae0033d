// Stand-in for NGUI: NGUITools helpers and RealTime.
using System;
using UnityEngine;

public static class NGUITools
{
    // Clone of prefab under parent, layer copied, local transform reset; the clone keeps Unity's "(Clone)" name.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        int depth = -1;
        if (go != null)
            foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
                depth = Math.Max(depth, w.depth);
        GameObject child = AddChild(go);
        child.name = "Sprite";
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.type = UIBasicSprite.Type.Simple;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.depth = depth + 1;
        return sprite;
    }

    // Inclusive of max.
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return UnityEngine.Random.Range(min, max + 1);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? FindInParents<T>(go.transform) : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    // Sizes a BoxCollider to the object's own widget, or else to the widgets below it, so raycasts hit it.
    public static void AddWidgetCollider(GameObject go)
    {
        if (go == null) return;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            Vector4 d = w.drawingDimensions;
            box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, 0f);
            box.size = new Vector3(d.z - d.x, d.w - d.y, 0f);
        }
        else
        {
            Bounds b = WidgetBounds(go.transform, false);
            box.center = b.center;
            box.size = new Vector3(b.max.x - b.min.x, b.max.y - b.min.y, 0f);
        }
    }

    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
    }

    /// <summary>
    /// Does nothing in this stub; NGUI's version tells every UIRect at and below go that its parent
    /// has changed, so their anchors and panels refresh.
    /// </summary>
    public static void MarkParentAsChanged(GameObject go) { }

    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        // Plays through an AudioSource on the main camera and returns null when there is none.
        // NGUI plays on the scene's AudioListener object, adding a listener to a camera if it has
        // to. NGUI also scales the volume by NGUITools.soundVolume, which this stub lacks.
        if (clip == null || volume <= 0.01f) return null;
        Camera cam = Camera.main;
        if (cam == null) return null;
        AudioSource source = cam.GetComponent<AudioSource>();
        if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
        return source;
    }

    // Bounds of the widgets at and below root, in root's local space (rotation ignored); zero when there are none.
    internal static Bounds WidgetBounds(Transform root, bool includeInactive)
    {
        bool any = false;
        float x0 = 0f, y0 = 0f, z0 = 0f, x1 = 0f, y1 = 0f, z1 = 0f;
        foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>(includeInactive))
        {
            if (!w.enabled) continue;
            Vector4 d = w.drawingDimensions;
            Vector3 a = new Vector3(d.x, d.y, 0f), b = new Vector3(d.z, d.w, 0f);
            for (Transform t = w.transform; t != null && t != root; t = t.parent)
            {
                a = ToParent(t, a);
                b = ToParent(t, b);
            }
            float lx = Math.Min(a.x, b.x), hx = Math.Max(a.x, b.x), ly = Math.Min(a.y, b.y), hy = Math.Max(a.y, b.y);
            if (!any) { x0 = lx; x1 = hx; y0 = ly; y1 = hy; z0 = z1 = a.z; any = true; }
            else
            {
                x0 = Math.Min(x0, lx); x1 = Math.Max(x1, hx);
                y0 = Math.Min(y0, ly); y1 = Math.Max(y1, hy);
                z0 = Math.Min(z0, a.z); z1 = Math.Max(z1, a.z);
            }
        }
        if (!any) return new Bounds(Vector3.zero, Vector3.zero);
        return new Bounds(new Vector3((x0 + x1) * 0.5f, (y0 + y1) * 0.5f, (z0 + z1) * 0.5f), new Vector3(x1 - x0, y1 - y0, z1 - z0));
    }

    static Vector3 ToParent(Transform t, Vector3 p)
    {
        Vector3 s = t.localScale, o = t.localPosition;
        return new Vector3(o.x + p.x * s.x, o.y + p.y * s.y, o.z + p.z * s.z);
    }
}

public class RealTime : MonoBehaviour
{
    public static float time { get { return Time.realtimeSinceStartup; } }
}
