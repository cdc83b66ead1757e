/*
 * Hosts the model tree menu inside a scroller. InitView binds a TreeMenuController to the scene
 * scroller and to a cell prefab loaded from Resources, and UpdateView fills it with the children
 * of the manager's root menu data. Hiding the window, through the close button or the manager's
 * unload event, clears the controller.
 */
using SELBETO;
using SELBETO.TreeMenu;
using System;
using UnityEngine;
using UnityEngine.UI;

[CustomUIClass("ShowObjectTreeMenu", typeof(ShowObjectTreeMenu))]
public class ShowObjectTreeMenu : ObjectShowerUIBase
{
	private TreeMenuController treeMenuController;

	private EnhancedUI.EnhancedScroller.EnhancedScroller scroller;
	private EnhancedUI.EnhancedScroller.EnhancedScrollerCellView buttonPrefab;

	public ShowObjectTreeMenu() : base()
	{
		UIDisType.mUIViewType = SELBETO.UI.UIViewType.WINDOW;
		UIDisType.mUIViewMode = SELBETO.UI.UIViewMode.ONLY_THIS;
		UIDisType.mUIPierceType = SELBETO.UI.UIPierceType.NONE;
		// The controller is created here so that InitView can hand it the scroller and prefab.
		treeMenuController = new TreeMenuController();
	}

	public override void InitView()
	{
		base.InitView();
		RegistButtonClickEvent("Btn_Close", (o) =>
		{
			HideSelf(null);
		});
		ShowObjectManager.Instance.UnloadAction += () =>
		{
			HideSelf(null);
		};
		scroller = UIObject.GetComponentInChildren<EnhancedUI.EnhancedScroller.EnhancedScroller>();
		buttonPrefab = Resources.Load<EnhancedUI.EnhancedScroller.EnhancedScrollerCellView>("TreeMenu/cellButton");

		treeMenuController.OnInit(buttonPrefab, scroller);
	}

	public override void ShowView(Action _action = null)
	{
		base.ShowView(_action);
	}

	public override void HideView(Action _action = null)
	{
		// Cells are cleared before the base hide so that a later UpdateView starts from an empty
		// tree.
		treeMenuController.Clear();
		base.HideView(_action);
	}


	public override void UpdateView(object _uiData = null)
	{
		// The passed data is ignored, and the root item itself gets no row because only its
		// children are loaded.
		IModeData _treeMenuData = ShowObjectManager.Instance.GetMenuData();
		treeMenuController.LoadData<IModeData, TreeCellMenuData>(_treeMenuData.ChildData);
	}
}
