/*
 * Renders one row of a tree menu inside an EnhancedScroller and handles clicks on it. SetData is
 * the entry point: it hides every type icon, indents the name and arrow by the node's level, and
 * then shows either a fold arrow for a node with children or one type icon for a leaf. It then
 * calls OnEnable1, which restores the selection image from the controller's state, keyed by this
 * GameObject's name. A click on a node with children goes to controller.InsertData. A click on a
 * "model" leaf toggles the selection image, records it in the controller, fires ButtonClickEvent
 * and sends the model state to ModelMenuMsgControl. Awake must run before SetData, because
 * nameText is found there.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using SELBETO.UI;
using UnityEngine;

namespace SELBETO.Anatomy {
    /// <summary>
    /// 层级按钮界面
    /// </summary>
    public class TreeMenuButtonView : EnhancedScrollerCellView {
        [Tooltip("名称的坐标")]
        public RectTransform nameT;
        public RectTransform arrow_fold;

        public RectTransform arrow_unfold;

        private UnityEngine.UI.Text nameText;

        /// <summary>
        /// 层级控制器
        /// </summary>
        public TreeMenuController controller;

        /// <summary>
        /// 按钮组件
        /// </summary>
        public UnityEngine.UI.Button button;

        /// <summary>
        /// 相应的图片
        /// </summary>
        public UnityEngine.UI.Image image;

        /// <summary>
        /// 当前的层级数据
        /// </summary>
        public TreeMenuCell menuData;

        /// <summary>
        /// Copy of menuData.Level, used to compute the horizontal offsets below.
        /// </summary>
        private int level;
        public Transform icon_image;
        public Transform icon_audio;
        public Transform icon_model;
        public Transform icon_video;
        public Transform icon_word;
        public Transform icon_url;
        public Transform icon_anim;

        /// <summary>
        /// The selection image's active flag serves as this row's selected state for model buttons.
        /// </summary>
        public bool imageActive {
            get {
                return image.gameObject.activeSelf;
            }
            set {
                image.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="_menuData"></param>
        public void SetData(TreeMenuCell _menuData) {
            // Every icon is reset to zero scale first, so an icon shown by an earlier SetData call
            // on this cell does not remain visible.
            icon_image.transform.localScale = Vector3.zero;
            icon_audio.transform.localScale = Vector3.zero;
            icon_model.transform.localScale = Vector3.zero;
            icon_video.transform.localScale = Vector3.zero;
            icon_word.transform.localScale = Vector3.zero;
            icon_url.transform.localScale = Vector3.zero;
            icon_anim.transform.localScale = Vector3.zero;

            menuData = _menuData;
            nameText.text = menuData.treeMenuData.Name;

            level = menuData.Level;
            // The name's left edge moves 20 units per level plus 10: level 0 gives 10, and level 2
            // gives 50.
            nameT.offsetMin = new Vector2(level * 20 + 10, 0);
            // Any node with children is treated as a directory. Child is read directly here, so it
            // must not be null.
            if(menuData.treeMenuData.Child.Count > 0) {
                // The arrow moves 15 units per level plus 15: level 2 places it at x = 45.
                arrow_unfold.anchoredPosition =new Vector3(level * 15 + 15, 0);
                arrow_fold.anchoredPosition = new Vector3(level * 15 + 15, 0);
                if (menuData.IsFold == true) {
                    arrow_unfold.localScale = Vector3.one;
                    arrow_fold.localScale = Vector3.zero;
                }
                else {
                    arrow_unfold.localScale = Vector3.zero;
                    arrow_fold.localScale = Vector3.one;
                }
            }
            else {
                arrow_unfold.localScale = Vector3.zero;
                arrow_fold.localScale = Vector3.zero;
                // A leaf's Type string picks one icon. Any other string leaves all icons hidden.
                switch (_menuData.treeMenuData.Type) {
                    case "audio":
                        icon_audio.transform.localScale = Vector3.one;
                        break;
                    case "image":
                        icon_image.transform.localScale = Vector3.one;
                        break;
                    case "words":
                        icon_word.transform.localScale = Vector3.one;
                        break;
                    case "model":
                        icon_model.transform.localScale = Vector3.one;
                        break;
                    case "video":
                        icon_video.transform.localScale = Vector3.one;
                        break;
                    case "url":
                        icon_url.transform.localScale = Vector3.one;
                        break;
                    case "animation":
                        icon_anim.transform.localScale = Vector3.one;
                        break;
                }
            }
            // This runs after menuData is assigned, because OnEnable1 reads menuData's Type.
            OnEnable1();
        }

        private void Awake() {
            // The first Text component among the children becomes the name label that SetData
            // writes.
            nameText = GetComponentInChildren<UnityEngine.UI.Text>();

            button.onClick.AddListener(HierachyButtonClickCall);
        }
           
        /// <summary>
        /// 激活时，触发按钮状态
        /// </summary>
        void OnEnable1() {
         
            // The lookup key is the GameObject name, the same key HierachyButtonClickCall passes
            // to AddButtonName.
            if (controller.isContainsKey(name)) {
             
                  if (controller.GetItemValue(name)) {
                      imageActive = true;
                      active = true;
                }

            }
            else {
                imageActive = false;
            }
            //按钮不为模型类型，保留模型点击后的选中状态
            if (menuData.treeMenuData.Type != "model") {
                // A fresh ColorBlock starts with every field at zero. Normal and disabled colors
                // are copied over, highlight and pressed get one fixed color, and fadeDuration
                // stays zero.
                var _createOnClick = new UnityEngine.UI.ColorBlock();
                _createOnClick.normalColor = button.colors.normalColor;
                _createOnClick.highlightedColor = new Color(205f/255f, 165f/255f, 0);
                _createOnClick.pressedColor = _createOnClick.highlightedColor;
                _createOnClick.disabledColor = button.colors.disabledColor;
                // This must be set explicitly, because the default of zero would multiply every
                // tint to black.
                _createOnClick.colorMultiplier = 1.0f;
                button.colors = _createOnClick;
            }
        }

        /// <summary>
        /// 按钮关闭时
        /// </summary>
        void OnDisable() {
            // The selection image is hidden whenever the cell is disabled. OnEnable1 restores it
            // from the controller on the next SetData.
            imageActive = false;
        }

        /// <summary>
        /// 层级按钮点击
        /// </summary>
        private void HierachyButtonClickCall() {

            if (menuData.treeMenuData.Child.Count > 0) {//目录类型
                Debug.Log("目录类型");
                // Directory rows hand their cell to the controller instead of changing any local
                // state.
                controller.InsertData(menuData);
            }
            else {
                if(menuData.treeMenuData.Type== "model") {
                        //模型方式不变，直接调用
                        if (controller != null)
                        {
                            // In single-select mode, other selected buttons are cleared before
                            // this one toggles.
                            if (!controller.IsMultiSelect()) {
                                controller.ClearButtonSelect(name);
                            }
                        }
                        // This flips the selected state and then records the new value under this
                        // button's name, so OnEnable1 can restore it later.
                        imageActive = (imageActive == false);
                        controller.AddButtonName(name, imageActive);
                }//模型类型

                // When no ButtonClickEvent is set, the model state message is not sent either.
                if (controller.ButtonClickEvent != null)
                {
                    controller.ButtonClickEvent(menuData);

                    if (menuData.treeMenuData.Type == "model")
                    {
                        Singleton<ModelMenuMsgControl>.Instance.SetModelState(menuData.treeMenuData.Id, imageActive);
                    }
                }

               
            }
        }

    }
}
