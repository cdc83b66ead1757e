/*
 * Keeps a flat list of tree rows and feeds it to an EnhancedScroller as its delegate, with one
 * fixed 30-unit cell per row. OnInit must be called first: it creates the list, stores the cell
 * prefab, and registers itself as the scroller's delegate. LoadData appends top-level rows at
 * level 0, InsertData places child rows right after a given row at a deeper level, and RemoveData
 * drops rows. After each of these, every row's Index is renumbered to its list position and the
 * scroller reloads from the start. Cells come from the scroller's recycling pool and are filled
 * through ITreeButtonView.SetData.
 */
using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;
using SELBETO.TreeMenu;
using SELBETO;

public class TreeMenuController : IEnhancedScrollerDelegate
{
    private SimpleList<ITreeMenuData> _data;
    private EnhancedScrollerCellView cellViewPrefab;
    public EnhancedScroller scroller;

    public void OnInit(EnhancedScrollerCellView _cellViewPrefab, EnhancedScroller _scroller)
    {
        _data = new SimpleList<ITreeMenuData>();
        cellViewPrefab = _cellViewPrefab;
        scroller = _scroller;
        scroller.Delegate = this;
    }

    public void LoadData<T, U>(List<T> _list) where U:TreeMenuData<T>,new()
    {
        for(int i =0;i<_list.Count;i++)
        {
            int index = i;
            T d = _list[i];
            // The Index set here is overwritten by ReLoad, which gives the same value for appended
            // rows.
            U res = new U() {TreeMenuController=this, Index = index, Level=0,Data=d};
            _data.Add(res);
        }
        ReLoad();
    }

    public List<ITreeMenuData> InsertData<T,U>(List<T> _list,int _index,int _level) where U : TreeMenuData<T>, new()
    {
        List<ITreeMenuData> res = new List<ITreeMenuData>();   
        for(int i =0;i<_list.Count;i++)
        {
            // For example, with _index 3, two items go to positions 4 and 5 in order, pushing
            // later rows down.
            int index = _index + i + 1;
            T d = _list[i];
            ITreeMenuData data = null;
            U r = new U() { TreeMenuController=this, Index = index, Level = _level, Data = _list[i] };
            data = r;
            _data.Insert(index, data);
            res.Add(data);
        }
        ReLoad();
        return res;
    }

    public void RemoveData( List<ITreeMenuData> _list)
    {
       
        for (int i = 0; i < _list.Count; i++)
        {
            var d= _data.Remove(_list[i]);
        }
        // Renumbering after removal keeps each row's Index equal to its position, which InsertData
        // relies on.
        for(int i = 0; i < _data.Count; i++)
        {
            _data[i].Index = i;
        }
       
        scroller.ClearAll();
        // A factor of 0 reloads with the scroll position at the start of the list.
        scroller.ReloadData(0);
    }

    private void ReLoad()
    {
        for (int i = 0; i < _data.Count; i++)
        {
            _data[i].Index = i;
        }
       
        scroller.ClearAll();
        scroller.ReloadData(0);
    }

    public void Clear()
    {
        // Empties the list without reloading the scroller.
        _data.Clear();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 30;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        ITreeButtonView cellView = null;

        // Reuses a pooled cell of the prefab type. A cell that is not an ITreeButtonView is
        // returned as null.
        cellView = scroller.GetCellView(cellViewPrefab) as ITreeButtonView;
        if (cellView != null)
        {
            cellView.SetData(_data[dataIndex]);
        }
        return cellView as EnhancedScrollerCellView;
    }
}
