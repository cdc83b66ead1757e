/*
 * Row view of a model tree. SetData indents the label four spaces per level, shows an open or
 * closed icon for rows with children, and links the visibility button to the row's
 * ShowObjectManager object view. Clicking the row selects the object and records it through the
 * manager extension. The click then either inserts the child rows one level deeper directly after
 * this row, or hides and removes the rows it inserted earlier. Because the scroller recycles rows,
 * SetData detaches the handlers from the previous object view before attaching to the new one.
 */
using SELBETO;
using SELBETO.TreeMenu;
using UnityEngine;
using UnityEngine.UI;

public class ModelTreeButtonView : TreeButtonView
{
    private IShowObjectView showObjView;
    public Transform levelIconOpen;
    public Transform levelIconClose;
    public Button btn_visible;
    public GameObject btn_visible_icon;

    private IModeData modelData;
    protected Text Label;

    /// <summary>
    /// Mirrors the object view's State and decides whether the visibility button hides or shows.
    /// </summary>
    private bool isVisible;

    protected override void Awake()
    {
        base.Awake();

        Label = GetComponentInChildren<Text>();
    }

    public override void SetData(ITreeMenuData _data)
    {
        base.SetData(_data);

        modelData = TreeViewData.Data;
        // Runs while showObjView still points at the previous view, so the old view stops calling
        // into this reused row.
        RemoveListener();
        showObjView = ShowObjectManager.Instance.GetObjectView(ID);
        var space = "";

        if (modelData.ChildData.Count > 0)
        {
            // If the extension reports true, the open icon is shown. Otherwise the closed icon is
            // shown and each child ID is passed to InitChildTreeButtionAction.
            if (ShowObjectManagerExtenstion.GetTreeButtionAction(ShowObjectManager.Instance, ID))
            {
                levelIconOpen.gameObject.SetActive(true);
                levelIconClose.gameObject.SetActive(false);
            }
            else
            {
                levelIconOpen.gameObject.SetActive(false);
                levelIconClose.gameObject.SetActive(true);
                for (int i = 0; i < modelData.ChildData.Count; i++)
                {
                    ShowObjectManagerExtenstion.InitChildTreeButtionAction(ShowObjectManager.Instance, modelData.ChildData[i].ID);
                }
            }
            // For example, Level 2 gives eight spaces before the name.
            for (int i = 0; i < TreeViewData.Level; i++)
            {
                space += "    ";
            }
        }
        else
        {
            levelIconOpen.gameObject.SetActive(false);
            levelIconClose.gameObject.SetActive(false);
            for (int i = 0; i < TreeViewData.Level; i++)
            {
                space += "    ";
            }
        }
        // A row without a name shows its ID instead.
        if (string.IsNullOrEmpty(Name))
        {
            Name = ID;
        }
        Label.text = space + Name;
        // Sets the click listener again on every SetData; OnDestroy clears it with
        // RemoveAllListeners.
        AddListener();

        if (showObjView != null)
        {
            if (!showObjView.State)
            {
                SetVisibleIconState(true);
            }
            // Whatever SetVisibleIconState set, isVisible ends equal to the view's current State.
            isVisible = showObjView.State;
        }
    }

    protected override void RegistButtonEvent()
    {
        ShowObjectManager.Instance.SelectObject(ID);
        ShowObjectManagerExtenstion.SetTreeButtionAction(ShowObjectManager.Instance, ID);

        // Rows without children only select; they have nothing to fold.
        if (TreeViewData.Data.ChildData.Count > 0)
        {
            if (TreeViewData.IsFold)//收起
            {
                // For example, a row at Index 3 with two children inserts them at 4 and 5 with
                // Level + 1. The returned list is kept so they can be removed later.
                TreeViewData.ChildrenMenuList = TreeViewData.TreeMenuController.InsertData<IModeData, TreeCellMenuData>(TreeViewData.Data.ChildData, Index, TreeViewData.Level + 1);
                TreeViewData.IsFold = false;
            }
            else//展开
            {
                if (TreeViewData.ChildrenMenuList != null)//折叠
                {
                    if (TreeViewData.ChildrenMenuList.Count > 0)
                    {
                        foreach (TreeCellMenuData data in TreeViewData.ChildrenMenuList)
                        {
                            // Each inserted child first collapses its own expanded children, so
                            // nested rows disappear as well.
                            data.HideChidren();
                        }
                        TreeViewData.TreeMenuController.RemoveData(TreeViewData.ChildrenMenuList);
                    }
                }
                TreeViewData.IsFold = true;
            }
        }
    }

    private void OnEnable()
    {

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Detaches from the object view so a destroyed row receives no more events.
        RemoveListener();
        btn_visible.onClick.RemoveAllListeners();
    }
    private void AddListener()
    {
        // Clearing first leaves one click handler, however often SetData runs.
        btn_visible.onClick.RemoveAllListeners();
        btn_visible.onClick.AddListener(() =>
        {
            if (isVisible)
            {
                ShowObjectManager.Instance.HideObjects(ID);
            }
            else
            {
                ShowObjectManager.Instance.ShowObjects(ID);
            }
        });
        if (showObjView == null)
        {
            return;
        }
        // Visibility and selection changes on the object view update this row.
        showObjView.VisibleChanged += SetVisibleIconState;
        showObjView.SelectedChanged += SetModelSelected;
    }
    private void RemoveListener()
    {
        if (showObjView == null)
        {
            return;
        }
        showObjView.VisibleChanged -= SetVisibleIconState;
        showObjView.SelectedChanged -= SetModelSelected;
    }
    /// <summary>
    /// Called by the view's VisibleChanged event, and directly from SetData.
    /// </summary>
    private void SetVisibleIconState(bool _state)
    {
        if (btn_visible_icon != null)
        {
            btn_visible_icon.SetActive(_state);
        }
        isVisible = _state;
    }

    private void SetModelSelected(bool _state)
    {
    }
}
