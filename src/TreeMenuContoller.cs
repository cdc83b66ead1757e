/*
 * On Awake it finds a child EnhancedScroller and loads the "Prefab/TreeButtonGroup" cell prefab
 * from Resources. On Start it reads ModelData.json from streaming assets, parses it with
 * JsonUtility, and logs how many top-level children it has.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using SELBETO;

public class TreeMenuContoller : MonoBehaviour
{
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView buttonPrefab;

    private void Awake()
    {
        scroller = GetComponentInChildren<EnhancedScroller>();
        buttonPrefab = Resources.Load<EnhancedScrollerCellView>("Prefab/TreeButtonGroup");
    }

    #region JsonCode
    private void Start()
    {
        string json = FileUtil.ReadFile(PathUtil.GetStreamingAssetsPath(), "ModelData.json");
        ModelData modelData = JsonUtility.FromJson<ModelData>(json);
        UnityEngine.Debug.Log(modelData.ChildData.Count);
    }
    #endregion
}
