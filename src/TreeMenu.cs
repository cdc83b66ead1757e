/*
 * Builds one group of tree menu buttons from the static MenuPanel template. The group is cloned
 * from the panel and placed just after the root transform among its siblings. It gets one button
 * clone per data item, using the child-icon template for items that have children. Layouts under
 * MenuPanel's parent are rebuilt immediately after building and after destroying. Destroy hides
 * the group, refreshes the parent chain, and recursively destroys the nested groups in
 * dicMenuGroup before destroying its own object. MenuPanel must be assigned before any instance is
 * built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TreeMenu : System.IDisposable, IEnhancedScrollerDelegate
{
    public EnhancedScroller scroller;
    /// <summary>
    /// Shared template holding the child templates "BtnEmpty" and "BtnCloseClildIcon".
    /// </summary>
    public static GameObject MenuPanel;
    private GameObject menuGroup;
    public TreeMenu parentMenuGroup;
    public Dictionary<string, TreeMenu> dicMenuGroup = new Dictionary<string, TreeMenu>();
    public TreeMenu(List<IModeData> _data, Transform _root)
    {
        CreateMenuGroup(_data, _root);
    }

    /// <summary>
    /// GC
    /// </summary>
    public void Dispose()
    {
        Destroy();
    }

    private void CreateMenuGroup(List<IModeData> _data, Transform _root)
    {
        menuGroup = GameObject.Instantiate(MenuPanel);
        // Parented beside the root, then moved directly below it with the sibling index set
        // further down.
        menuGroup.transform.SetParent(_root.transform.parent);
        for (int i = 0; i < _data.Count; i++)
        {
            IModeData imdb = _data[i];
            string prefabName = "BtnEmpty";
            if (imdb.ChildData.Count > 0)
            {
                prefabName = "BtnCloseClildIcon";
            }
            // Clones the named template child; the clone is named after the item ID.
            GameObject menu = GameObject.Instantiate(SELBETO.Util.FindChildTrans(MenuPanel, prefabName).gameObject);
            menu.transform.SetParent(menuGroup.transform);
            menu.name = _data[i].ID;

            TreeButton btn = menu.AddComponent<TreeButton>();
            btn.OnInit(this, imdb, _root);
        }
        menuGroup.transform.localPosition = Vector3.zero;
        menuGroup.transform.localScale = Vector3.one;
        menuGroup.transform.SetSiblingIndex(_root.GetSiblingIndex() + 1);
        menuGroup.SetActive(true);
        UpdateMenuGroup(MenuPanel.transform.parent);
    }

    public void Destroy()
    {
        if (menuGroup != null)
        {
            // Hidden before the rebuild; GetComponentsInChildren skips inactive objects by
            // default, so the group stops taking layout space.
            menuGroup.SetActive(false);
        }
        if (parentMenuGroup != null)
            parentMenuGroup.Update();
        UpdateMenuGroup(MenuPanel.transform.parent);
        foreach (var m in dicMenuGroup)
        {
            m.Value.Destroy();
        }
        if (menuGroup != null)
        {
            GameObject.Destroy(menuGroup);
        }
        // Cleared only after every nested group has been destroyed.
        dicMenuGroup.Clear();
    }

    public void Update()
    {
        if (parentMenuGroup != null)
            parentMenuGroup.Update();
        LayoutRebuilder.ForceRebuildLayoutImmediate(menuGroup.transform.parent as RectTransform);
    }

    private void UpdateMenuGroup(Transform _content)
    {
        LayoutGroup[] lg = _content.GetComponentsInChildren<LayoutGroup>();
        for (int i = 0; i < lg.Length; i++)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(lg[i].GetComponent<RectTransform>());
        }
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return 0;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 0;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        return null;
    }
}
