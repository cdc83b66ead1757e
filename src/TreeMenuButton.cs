/*
 * Cell view for an EnhancedScroller list whose only state is an integer index, read and written
 * through Index. It derives from the scroller's cell base so the scroller can host it.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;
using System;

/// <summary>
/// TreeMenu圆点和菜单按键
/// </summary>
public class TreeMenuButton : EnhancedScrollerCellView
{
    #region Fields and Properties
    private int mIndex;

    public int Index
    {
        get
        {
            return mIndex;
        }
        set
        {
            mIndex = value;
        }
    }

   

    public void OnClear()
    {

    }

    public void OnInit(ModelData _tmdb, TreeMenuView _menuView)
    {
    }

    public void SetData(ModelData _data, int _index)
    {

    }
}
#endregion
