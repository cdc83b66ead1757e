/*
 * Drives one tree-menu cell bound to a model ID. OnInit sets the label and indent, then wires a
 * visibility button that hides or shows the model together with all its descendants, and a main
 * button that expands, collapses or selects the entry. While the cell is enabled it follows the
 * view's VisibleChanged and SelectedChanged events to keep its eye icon and check mark current.
 */
using SELBETO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreeButton : MonoBehaviour
{
	private IShowObjectView ShowObjView;
	private Transform Btn_Visible_Icon;
	private Transform Btn_CheckMark;

	private Button _btn;
	private Button _btn_visible;
	private TreeMenu TreeMenu;

	/// <summary>
	/// Event subscriptions live only while the cell is enabled, and the button listeners are
	/// removed only on destroy.
	/// </summary>
	private void OnDisable()
	{
		RemoveListener();
	}

	private void OnEnable()
	{
		AddListener();
	}

	private void OnDestroy()
	{
		RemoveListener(true);
	}

	public void OnInit(IModeData _tmdb, TreeMenuView _menuView)
	{

	}

	/// <summary>
	/// 半自动
	/// </summary>
	public void OnInit(TreeMenu _treeMenu, IModeData _tmdb, Transform _root)
	{
		// ShowObjView may be null when the manager has no view for this ID, and the listener
		// methods check for that.
		TreeMenu = _treeMenu;
		List<IModeData> _listData = _tmdb.ChildData;
		ShowObjView = ShowObjectManager.Instance.GetObjectView(_tmdb.ID);
		string _id = _tmdb.ID;
		GameObject _bt = gameObject;
		string _name = "";
		if (!string.IsNullOrEmpty(_tmdb.Name))
		{
			_name = _tmdb.Name;
		}
		else
		{
			_name = _tmdb.ID;
		}
		_bt.GetComponentInChildren<Text>().text = _name;

		if (_root != null)
		{
			RectTransform conRect = Util.FindChildTrans(_root.gameObject, "itemBg") as RectTransform;
			RectTransform selfRect = Util.FindChildTrans(gameObject, "itemBg") as RectTransform;
			// The indent is relative to the parent's itemBg: +7 for a leaf and +22.4 when the item
			// has children. With a parent offset of 10 this gives 17 or 32.4.
			float _offsetX = conRect.offsetMin.x + 2 + 5;
			if (_listData.Count > 0)
			{
				_offsetX = conRect.offsetMin.x + 4 + 2 + 16.4f;
			}
			selfRect.offsetMin = new Vector2(_offsetX, -2);
			selfRect.offsetMax = Vector2.zero;
		}
		// The cell starts inactive, so OnEnable subscribes to the view events once the cell is
		// activated, after ShowObjView has been set.
		_bt.SetActive(false);
		_btn = _bt.GetComponent<Button>();
		Btn_Visible_Icon = Util.FindChildTrans(_bt, "Btn_Visible_Icon");

		if (ShowObjView != null && !ShowObjView.State)
		{
			SetBtnVisibleIcon(false);
		}

		_btn_visible = Util.FindChildTrans(_bt, "Btn_Visible").GetComponent<Button>();
		Btn_CheckMark = Util.FindChildTrans(_bt, "Btn_CheckMark");
		_btn_visible.onClick.AddListener(() =>
		{
			// The icon state is used as the current visibility. Hiding works from the descendants
			// up to this item, and showing works from this item down.
			if (Btn_Visible_Icon.gameObject.activeSelf)
			{
				RecursionList(_listData, (o) =>
				{
					ShowObjectManager.Instance.HideObjects(new string[1] { o.ToString() });
				});
				ShowObjectManager.Instance.HideObjects(new string[1] { _id });
			}
			else
			{
				ShowObjectManager.Instance.ShowObjects(new string[1] { _id });
				RecursionList(_listData, (o) =>
				{
					ShowObjectManager.Instance.ShowObjects(new string[1] { o.ToString() });
				});
			}
		});

		Transform _openIcon = Util.FindChildTrans(gameObject, "uiOpenIcon");
		Transform _foldIcon = Util.FindChildTrans(gameObject, "uiFoldIcon");

		_btn.onClick.AddListener(() =>
		{
			// A key in dicMenuGroup means this item is expanded. An unchecked click collapses it
			// and clears the selection, while a checked click only calls DisplayNormal.
			if (TreeMenu.dicMenuGroup.ContainsKey(_id))
			{
				if (!Btn_CheckMark.gameObject.activeSelf)
				{
					TreeMenu.dicMenuGroup[_id].Destroy();
					TreeMenu.dicMenuGroup.Remove(_id);
					_openIcon.gameObject.SetActive(true);
					_foldIcon.gameObject.SetActive(false);
					ShowObjectManager.Instance.UnSelectObject();
				}
				else
				{
					ShowObjView.DisplayNormal();
				}
			}
			else
			{
				if (_listData != null)
				{
					// A submenu is created only for items with children, but every click on an
					// unexpanded item selects it.
					if (_listData.Count > 0)
					{
						TreeMenu _other = new TreeMenu(_listData, _bt.transform);
						TreeMenu.dicMenuGroup.Add(_id, _other);
						_other.parentMenuGroup = TreeMenu;
						_openIcon.gameObject.SetActive(false);
						_foldIcon.gameObject.SetActive(true);
					}
				}
				ShowObjectManager.Instance.SelectObject(_id);
			}
			// The parent menu is refreshed so that rows below this one reflow after the expansion
			// changes.
			if (TreeMenu.parentMenuGroup != null)
			{
				TreeMenu.parentMenuGroup.Update();
			}
		});
	}

	/// <summary>
	/// Walks the tree depth first and calls the action on each child's subtree before the child
	/// itself, passing the ID as an object.
	/// </summary>
	private void RecursionList(List<IModeData> _tmdb, System.Action<object> _action)
	{
		for (int i = 0; i < _tmdb.Count; i++)
		{
			if (_tmdb[i].ChildData.Count > 0)
			{
				RecursionList(_tmdb[i].ChildData, _action);
			}
			if (_action != null)
			{
				_action(_tmdb[i].ID);
			}
		}
	}

	private void RemoveListener(bool _destroy = false)
	{
		// OnInit adds the button listeners once, so they are removed only when the cell is
		// destroyed; a cell disabled and enabled again keeps working.
		if (_destroy && _btn != null)
			_btn.onClick.RemoveAllListeners();
		if (_destroy && _btn_visible != null)
			_btn_visible.onClick.RemoveAllListeners();
		if (ShowObjView == null)
			return;
		ShowObjView.VisibleChanged -= SetBtnVisibleIcon;
		ShowObjView.SelectedChanged -= SetBtnCheckMark;
	}

	private void AddListener()
	{
		// Without a view there is nothing to follow, so the icons keep the state set in OnInit.
		if (ShowObjView == null) return;
		ShowObjView.VisibleChanged += SetBtnVisibleIcon;
		ShowObjView.SelectedChanged += SetBtnCheckMark;
	}

	private void SetBtnVisibleIcon(bool _flag)
	{
		Btn_Visible_Icon.gameObject.SetActive(_flag);
	}

	private void SetBtnCheckMark(bool _flag)
	{
		Btn_CheckMark.gameObject.SetActive(_flag);
	}

	public void OnClear()
	{
		// Clearing destroys the whole cell GameObject, which triggers OnDestroy and removes its
		// listeners.
		Destroy(gameObject);
	}
}
