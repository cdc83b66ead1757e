/*
 * Recursive tree menu node: index, level, fold flag, owning controller and same-typed child nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELBETO.Anatomy;

public interface ITreeMenuData
{
    int Index { set; get; }

    int Level { set; get; }

    bool IsFold { get; set; }

    TreeMenuController TreeMenuController { get; set; }

    List<ITreeMenuData> ChildrenMenuList { get; set; }

}
