/*
 * Holds the anatomy scene's shared state as bindable properties, observable lists and plain
 * delegate fields. The mark controller reads RightMultiBtnActive to choose between adding to or
 * replacing highlights, builds file paths from LoadModelPath, looks up hotspot transforms in
 * CurrentAnatomyModelViews and subscribes to ClickObject. Clear resets selection data and raises
 * the three enable handlers before emptying the model view list.
 */
namespace SELBETO.Anatomy
{
	using System;
    using UnityEngine;

    /// <summary>
    /// Shared view state for the anatomy scene; controllers read it and subscribe to its events.
    /// </summary>
    public class AnatomyViewModel : ViewModelBase
    {
        //绑定用的字段名
        public const string MODELINFOMATION = "ModelInfo";
        /// <summary>
        /// These strings equal the names of properties declared below (ModelInfo, InfoPanelVisible,
        /// EnableAnim, ModelStackCount), so a renamed property needs its constant changed too.
        /// </summary>
        public const string INFOPANEL_ENABLE = "InfoPanelVisible";
        public const string PANELANIMATION = "EnableAnim";
        public const string LOADEDMODEL_COUNT = "ModelStackCount";
        /// <summary>
        /// Starting at string.Empty rather than null keeps string concatenation and Equals calls on
        /// these fields from meeting a null before they are set.
        /// </summary>
        public string RootPath = string.Empty;
        public string AuthorID = string.Empty;
        public string ModelID = string.Empty;
        public Vector2 systemToolPos = new Vector2();
        public float systemToolItemHeight = 0;
        public BindableProperty<int> systemToolCount = new BindableProperty<int>();
        public BindableProperty<CameraBasicData> CurrentCameraBasicData = new BindableProperty<CameraBasicData>();
        public BindableProperty<BundleInfoData> BundelInfoDataConfig = new BindableProperty<BundleInfoData>();
        public BindableProperty<string> ModelNameCn = new BindableProperty<string>();
        public BindableProperty<int> ModelStackCount = new BindableProperty<int>();
        public BindableProperty<int> CmdStackCount = new BindableProperty<int>();
        /// <summary>
        /// Clear sets both counters back to 0, but ModelStackCount is left as it is.
        /// </summary>
        public BindableProperty<int> CurrentSelectedCount = new BindableProperty<int>();
        /// <summary>
        /// When true, selecting a marker adds to the current highlights instead of replacing them.
        /// </summary>
        public BindableProperty<bool> RightMultiBtnActive = new BindableProperty<bool>();

        /// <summary>
        /// Clear does not touch MenuListActive or RightMultiBtnActive, so the multi-select choice
        /// survives a reset.
        /// </summary>
        public BindableProperty<bool> MenuListActive = new BindableProperty<bool>();
        /// <summary>
        /// Folder where marker icon PNGs are looked up.
        /// </summary>
        public string LoadModelPath;
        /// <summary>
        /// A plain field beside the bindable ModelInfo; Clear nulls ModelInfo only, so this one
        /// keeps its last value.
        /// </summary>
        public ModelInfomation CurrentModelInfomation;
        public BindableProperty<float> AnatomyInfoPanelHeight = new BindableProperty<float>();

        public BindableProperty<ModelInfomation> ModelInfo = new BindableProperty<ModelInfomation>();

        public BindableProperty<bool> OpenEasyAR = new BindableProperty<bool>();

        /// <summary>
        /// 上一个被选中的模型对象
        /// </summary>
        public BindableProperty<GameObject> currentSelectObject = new BindableProperty<GameObject>();

        /// <summary>
        /// 当前被选中的模型对象
        /// </summary>
        public BindableProperty<GameObject> currentClickObject = new BindableProperty<GameObject>();

        public BindableProperty<bool> InfoPanelVisible = new BindableProperty<bool>();

        public BindableProperty<bool> UIWindowActive = new BindableProperty<bool>();

        public BindableProperty<ModelTagType> CurrentTagType = new BindableProperty<ModelTagType>();

        public BindableProperty<bool> EnableAnim = new BindableProperty<bool>();

        public ObservableList<ModelExtensionInfo> CurrentExtensionList = new ObservableList<ModelExtensionInfo>();

        /// <summary>
        /// The mark controller matches hotspot ids against the ID of each entry here, and a hotspot
        /// with no matching view gets no markers, so this list must be filled before the
        /// controller's Initialize runs.
        /// </summary>
        public ObservableList<IAnatomyModelView> CurrentAnatomyModelViews = new ObservableList<IAnatomyModelView>();

        public ObservableList<IAnatomyModelView> CurrentSelectedAnatomyModelViews = new ObservableList<IAnatomyModelView>();

        public ObservableList<IAnatomyModelView> CurrentHideAnatomyModelViews = new ObservableList<IAnatomyModelView>();

        public ObservableList<IModelView> CurrentModelViews = new ObservableList<IModelView>();

        public ObservableList<IModelView> CurrentSelectedModelViews = new ObservableList<IModelView>();

        /// <summary>
        /// These are public delegate fields, not events, so any holder can assign with = and
        /// replace every handler attached so far, or set them to null.
        /// </summary>
        public Action AppQuit;

        public Action LoadModelCompleted;

        public Action LoadReset;

        public Action<GameObject> SelectModelEvent;

        public Action<bool> RightUIBtnActive;

        public Action<bool> MarkUIBtnActive;

        public Action<bool> HotUIBtnActive;

        public Action<bool> AnimUIBtnActive;

        public Action<bool> MenuUIBtnActive;

        /// <summary>
        /// Raised with null when the user clicks empty space; the mark controller clears its
        /// highlights then.
        /// </summary>
        public Action<GameObject> ClickObject;

        public Action<IAnatomyModelView> ClickAnatomyModelView;

        public Action<object, bool> ClickedObjState;

        public Action<object, bool> ClickedBtnState;

        public Action<bool> SetEnableHotpoint;

        public Action<bool> SetEnableMarkpoint;

        public Action<bool> SetEnableMemuBtn;

        /// <summary>
        /// All state comes from field initializers, so a new instance starts with empty lists and
        /// default values.
        /// </summary>
        public AnatomyViewModel()
        {

        }

        /// <summary>
        /// Resets selection state and re-enables the marker, hotspot and menu buttons through
        /// whichever handlers are attached.
        /// </summary>
        public void Clear()
        {
            CmdStackCount.Value = 0;
            CurrentSelectedCount.Value = 0;
            this.ModelInfo.Value = null;

            // Setting Value to null goes through BindableProperty, so whatever is bound to these
            // properties sees the cleared selection.
            currentSelectObject.Value = null;
            currentClickObject.Value = null;

            CurrentSelectedAnatomyModelViews.Clear();
            CurrentModelViews.Clear();
            CurrentSelectedModelViews.Clear();
            CurrentHideAnatomyModelViews.Clear();

            EnableAnim.Value = false;

            // Invoking a null delegate would throw NullReferenceException, so each handler is
            // called only when one is attached.
            if (SetEnableMarkpoint != null) SetEnableMarkpoint(true);
            if (SetEnableHotpoint != null) SetEnableHotpoint(true);
            if (SetEnableMemuBtn != null) SetEnableMemuBtn(true);

            // The model view list is cleared last, after the re-enable handlers have run.
            CurrentAnatomyModelViews.Clear();
        }
    }
}
