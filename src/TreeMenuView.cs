/*
 * Holds a list of tree buttons and a parent transform. OnDestroy calls OnClear on each listed
 * button. OnCreateMenus clones the static MenuPanel once per item, names each clone by the item's
 * ID, resets its local position and scale, and orders the clones after the parent's sibling
 * position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TreeMenuView
{
    private static GameObject MenuPanel;
    private List<ITreeButton> TreeButonList;
    private Transform menuParent;
    public TreeMenuView(List<IModeData> _data, Transform _menuParent)
    {
        TreeButonList = new List<ITreeButton>();
        menuParent = _menuParent;
    }

    public void OnDestroy()
    {
        for (int i = 0; i < TreeButonList.Count; i++)
        {
            TreeButonList[i].OnClear();
        }
    }

    private void OnCreateMenus(List<IModeData> _data)
    {
        int parentIndex = menuParent.GetSiblingIndex();
        for (int i = 0; i < _data.Count; i++)
        {
            IModeData imdb = _data[i];
            GameObject menu = TreeButton.Instantiate(MenuPanel);
            menu.transform.SetParent(MenuPanel.transform);
            menu.name = _data[i].ID;
            menu.transform.localPosition = Vector3.zero;
            menu.transform.localScale = Vector3.one;
            // For example, with the parent at sibling index 2, the items take indices 3, 4 and so
            // on.
            menu.transform.SetSiblingIndex(parentIndex + i + 1);
            menu.SetActive(true);
        }
    }
}
