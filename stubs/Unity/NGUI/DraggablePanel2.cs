// Stand-in for NGUI add-ons (not stock NGUI): the UIDraggablePanel2 list view with UIListItem rows, and the cUIScrollListBase row marker.
// Rows are not recycled: one row per index is cloned from TemplatePrefab under Grid and filled through the callback;
// a template that lives in the UI (has a parent) is hidden so only the rows show.
using System.Collections.Generic;
using UnityEngine;

public class UIListItem
{
    public GameObject Target;
    public int Index;
}

public class cUIScrollListBase : MonoBehaviour { }

public class UIDraggablePanel2 : UIScrollView
{
    public delegate void ChangeIndexDelegate(UIListItem item, int index);

    public GameObject TemplatePrefab;
    public UIGrid Grid;
    public bool mFirstPositionInit;
    public float springDampenUserAmount;
    public bool isTopPivot;

    readonly List<UIListItem> mItems = new List<UIListItem>();
    ChangeIndexDelegate mCallback;

    public int ItemCount { get; set; }

    public UIListItem Head { get { return mItems.Count > 0 ? mItems[0] : null; } }

    public void Init(int count, ChangeIndexDelegate callback)
    {
        mCallback = callback;
        foreach (UIListItem item in mItems) DestroyRow(item);
        mItems.Clear();
        ItemCount = count;
        for (int i = 0; i < count; i++)
        {
            UIListItem item = NewRow(i);
            if (item == null) break;
            mItems.Add(item);
            Fill(item);
        }
        Reposition();
    }

    public void updateList(int count)
    {
        Init(count, mCallback);
    }

    public void updateTemplatePosition(int count)
    {
        ItemCount = count;
        Reposition();
    }

    public UIListItem getItem(int index)
    {
        return index >= 0 && index < mItems.Count ? mItems[index] : null;
    }

    public void RemoveItem(UIListItem item)
    {
        int pos = item != null ? mItems.IndexOf(item) : -1;
        if (pos < 0) return;
        mItems.RemoveAt(pos);
        DestroyRow(item);
        Refill(pos);
        Reposition();
    }

    // The new row is appended; every row from `index` on is refilled so rows show data in index order.
    public void AddItem(int index)
    {
        ItemCount++;
        UIListItem item = NewRow(mItems.Count);
        if (item == null) return;
        mItems.Add(item);
        Refill(System.Math.Clamp(index, 0, mItems.Count - 1));
        Reposition();
    }

    UIListItem NewRow(int index)
    {
        if (TemplatePrefab == null || Grid == null) return null;
        if (TemplatePrefab.transform.parent != null && TemplatePrefab.activeSelf) TemplatePrefab.SetActive(false);
        GameObject go = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
        go.name = TemplatePrefab.name;
        if (!go.activeSelf) go.SetActive(true);
        return new UIListItem { Target = go, Index = index };
    }

    void Fill(UIListItem item)
    {
        if (mCallback != null) mCallback(item, item.Index);
    }

    void Refill(int from)
    {
        for (int i = from; i < mItems.Count; i++)
        {
            mItems[i].Index = i;
            Fill(mItems[i]);
        }
    }

    static void DestroyRow(UIListItem item)
    {
        if (item.Target == null) return;
        item.Target.SetActive(false);
        Object.Destroy(item.Target);
    }

    void Reposition()
    {
        if (Grid != null) Grid.Reposition();
    }
}
