/*
 * Feeds a list of ImageInfo records to an EnhancedScroller as a column of thumbnail toggle cells,
 * and lets the owner select a cell by data index. The constructor registers the instance as the
 * scroller's delegate, so the scroller calls GetNumberOfCells, GetCellViewSize and GetCellView to
 * build cells. SetData appends to _data and reloads. GetCellView records in dicImageThumbButton
 * which cell shows which index. SetImage uses that map to switch a toggle on, and the cell then
 * invokes SetImageAction.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using SELBETO;
using UnityEngine;
using UnityEngine.UI;

public class ImageListView : IEnhancedScrollerDelegate
{
    private Dictionary<int, ImageThumbButton> dicImageThumbButton = new Dictionary<int, ImageThumbButton>();
    private SimpleList<ImageInfo> _data = new SimpleList<ImageInfo>();

    public EnhancedScrollerCellView CellViewPrefab;
    public EnhancedScroller Scroller;
    public Action<string> SetImageAction;
    public ToggleGroup ToggleGroup;
    public ImageListView(EnhancedScrollerCellView _prefab, EnhancedScroller _scroller)
    {
        CellViewPrefab = _prefab;
        Scroller = _scroller;
        Scroller.Delegate = this;
    }
    void ReLoad()
    {
        Scroller.ClearAll();
        Scroller.ReloadData();
    }

    public void Clear()
    {
        _data.Clear();
        dicImageThumbButton.Clear();
    }

    /// <summary>
    /// Appends rather than replaces, so Clear must run first if only the new set should be shown.
    /// </summary>
    public void SetData(List<ImageInfo> _infoList)
    {
        for (int i = 0; i < _infoList.Count; i += 1)
        {
            _data.Add(_infoList[i]);
        }
        ReLoad();
    }

    /// <summary>
    /// Only indices whose cell has been created by GetCellView are in the map; for any other index,
    /// including every index of an empty list, nothing happens.
    /// </summary>
    public void SetImage(int _index)
    {
        if (dicImageThumbButton.ContainsKey(_index))
        {
            dicImageThumbButton[_index].toggle.isOn = true;
        }
    }
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // get a cell from the scroller's cell pool
        ImageThumbButton cellView = null;
        cellView = scroller.GetCellView(CellViewPrefab) as ImageThumbButton;
        if (cellView != null)
        {
            cellView.GetComponent<Toggle>().group = ToggleGroup;
            cellView.SetData(_data[dataIndex], SetImageAction);
        }
        // A recycled cell is dropped from the index it showed before, so each index maps to the
        // cell that currently shows it.
        foreach (var pair in new List<KeyValuePair<int, ImageThumbButton>>(dicImageThumbButton))
        {
            // The loop walks a copy because removing entries from a Dictionary while enumerating
            // it throws.
            if (cellView != null && pair.Value == cellView && pair.Key != dataIndex)
            {
                dicImageThumbButton.Remove(pair.Key);
            }
        }
        dicImageThumbButton[dataIndex] = cellView;
        // return the cell to the scroller
        return cellView;
    }
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every cell gets the same height of 160, whatever its data.
        return 160;
    }
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }
}
