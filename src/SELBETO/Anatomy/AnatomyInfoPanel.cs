/*
 * Drives the bottom information panel of the anatomy viewer. The constructor fetches the shared
 * AnatomyViewModel and AnatomyUIController. InitView then finds child objects of UIObject by name,
 * attaches button listeners that forward to the controller, and binds handlers to view-model
 * values and events, so it must run before any of those handlers fire. When the bound model
 * information changes, UpdatePanel fills in the name label and the description text. When the
 * extension list changes, the row of link toggles is rebuilt. Clicks on model objects show or hide
 * the selection buttons, move the thumbnail panel and report the bottom panel's height back to the
 * view model. Dispose detaches the bindings and the click, reset and extension-list handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SELBETO.UI;
using DG.Tweening;
using System.Collections;
using UnityEngine.Networking;
using System.IO;
using Loxodon.Framework.Commands;
using Loxodon.Framework.Locale;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// Registers the name AnatomyInfoPanel together with this type through the custom UI attribute.
    /// </summary>
    [CustomUIClass("AnatomyInfoPanel", typeof(AnatomyInfoPanel))]
    public class AnatomyInfoPanel : AnimationUIViewBase
    {

        AnatomyUIController anatomyUIController;
        Text txt_NameCN;
        Text contentTextArea;
        /// <summary>
        /// True only when the current model information has a non-blank Resume. OnClickShowInfo
        /// ignores clicks while it is false.
        /// </summary>
        bool isShowInfoContent;
        
        protected AnatomyViewModel anatomyViewModel;


        Button btn_exit;
        Button btn_help;
        Button btn_closeInfo;
        Transform infoPanel;
        RectTransform bottomPanel;  
        RectTransform modelThumbPanel;
        GameObject btn_link;
        Button btn_back;
        Button btn_tools;
        Transform toolPanel;
        Button btn_note;
        Button btn_setup;
        Button btn_closeTools;
        /// <summary>
        /// Recomputed by IsShowBbuttonPanel after each model load. ClickObject(IAnatomyModelView)
        /// does nothing while this is false.
        /// </summary>
        bool isShowBtnPanel;
        Transform buttonPanel;
        Button btn_hideSel;
        Button btn_hideOther;
        Button btn_transparentSel;
        Button btn_transparentOther;
        Button btn_selectOther;
        Transform infoNameIcon;
        /// <summary>
        /// Added to the thumbnail panel's Y position in ClickObject(IAnatomyModelView) only.
        /// </summary>
        float modelThumbPanelOffsetY;

        /// <summary>
        /// UpdateIconListPanel compares the widest label estimate with linkWidth + spacing (29.2 +
        /// 90 = 119.2). A width of 140 gives a spacing of 140 - 29.2 = 110.8. Any width of 119.2 or
        /// less keeps the spacing at 90.
        /// </summary>
        float linkWidth = 29.2f;
        float spacing = 90;
        HorizontalLayoutGroup _HorizontalLayoutGroup;
        /// <summary>
        /// Widest label estimate in the current toggle row. It is reset at the start of each
        /// non-empty rebuild and raised by CreateIconButton.
        /// </summary>
        float maxTextLength = 0;


        /// <summary>
        /// Fallback that UpdatePanel uses when the bound model information becomes null.
        /// </summary>
        ModelInfomation bundleInfo;
        ModelExtensionInfoList modelExtensionInfoList;

        /// <summary>
        /// Mirrors whether the info panel is shown. OnClickShowInfo flips it and close paths clear
        /// it.
        /// </summary>
        bool infoPanelEnable;
        /// <summary>
        /// Every link toggle object created by CreateIconButton, kept so that ClearLinkButton can
        /// destroy them.
        /// </summary>
        List<GameObject> linkIconList = new List<GameObject>();
        /// <summary>
        /// File name appended to a model folder path to locate its preview image.
        /// </summary>
        const string PREVIEW_PICTURE = "small_preview.png";
        List<ModelExtensionInfo> currentExtInfo;

        /// <summary>
        /// Link toggles keyed by extension Id. A repeated Id returns the existing toggle instead of
        /// creating a second one.
        /// </summary>
        Dictionary<string, Toggle> dicButton = new Dictionary<string, Toggle>();

        string preview_path = "";

        Transform lickbuttonParent;

        /// <summary>
        /// True while one model or none is loaded. The back button handler does nothing while it is
        /// set.
        /// </summary>
        bool isQuit = false;
        /// <summary>
        /// Sets the display settings and fetches the shared view model and controller, which
        /// InitView and every handler use.
        /// </summary>
        public AnatomyInfoPanel()
        {
            UIDisType.mUIViewType = UIViewType.Normal;
            UIDisType.mUIViewMode = UIViewMode.HideOther;
            UIDisType.mUIPierceType = UIPierceType.Penetrate;
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            anatomyUIController = SimpleContext.Get<AnatomyUIController>();
        }

        public override void InitView()
        {
            // After each model load, this recomputes whether clicking a model may show the
            // selection buttons.
            anatomyViewModel.LoadModelCompleted += IsShowBbuttonPanel;
            infoPanel = UIObject.transform.FindChildByName("Info_BG");
            // The info panel starts hidden. Only SetInfoPanelBgEnable makes it visible.
            infoPanel.gameObject.SetActive(false);


            contentTextArea = UIObject.transform.FindChildByName<Text>("Text");
            contentTextArea.text = "";

            txt_NameCN = UIObject.transform.FindChildByName<Text>("NameCN_Txt");
            infoNameIcon = txt_NameCN.transform.FindChildByName("namePoint");
            // The name label works as a button that toggles the description panel.
            txt_NameCN.GetComponent<Button>().onClick.AddListener(OnClickShowInfo);
            btn_exit = UIObject.transform.FindChildByName<Button>("btn_exit");

            bottomPanel = UIObject.transform.FindChildByName<RectTransform>("BottomPanel");

            modelThumbPanel = UIObject.transform.FindChildByName<RectTransform>("ModelThumbPanel");

            btn_closeInfo = UIObject.transform.FindChildByName<Button>("btn_closeInfo");

            btn_back = UIObject.transform.FindChildByName<Button>("btn_back");
            // The back button starts disabled and gray. SetBackEnable or a link toggle enables it
            // later.
            SetBtnBackActive(false);
            buttonPanel = UIObject.transform.FindChildByName("buttonPanel");

            btn_tools = UIObject.transform.FindChildByName<Button>("btn_tools");

            // The tools panel is opened and closed by scaling it to one or zero rather than by
            // deactivating it.
            btn_tools.gameObject.SetActive(false);
            toolPanel = UIObject.transform.FindChildByName("ToolsPanel");

            btn_note = toolPanel.FindChildByName<Button>("btn_note");
            btn_setup = toolPanel.FindChildByName<Button>("btn_setup");
            btn_help = toolPanel.FindChildByName<Button>("btn_help");
            btn_closeTools = toolPanel.FindChildByName<Button>("btn_closeTools");

            btn_tools.onClick.AddListener(() =>
            {
                toolPanel.localScale = Vector3.one;
            });

            btn_closeTools.onClick.AddListener(() =>
            {
                toolPanel.localScale = Vector3.zero;
            });

            btn_note.onClick.AddListener(() => { anatomyUIController.OnNote(); });
            btn_help.onClick.AddListener(() => { anatomyUIController.OnHelp(); });
            btn_setup.onClick.AddListener(() => { anatomyUIController.OnSetUp(); });

            // Publishes the bottom panel height to the view model. ClickObject and OnReset repeat
            // this after they change the layout.
            anatomyViewModel.AnatomyInfoPanelHeight.Value = bottomPanel.GetComponent<RectTransform>().rect.height;
            btn_selectOther = UIObject.transform.FindChildByName<Button>("LParts");
            btn_hideSel = UIObject.transform.FindChildByName<Button>("RHidden");
            btn_hideOther = UIObject.transform.FindChildByName<Button>("RHiddenLParts");
            btn_transparentSel = UIObject.transform.FindChildByName<Button>("RTransparency");
            btn_transparentOther = UIObject.transform.FindChildByName<Button>("RTransparencyLParts");

            btn_hideSel.onClick.AddListener(() => { anatomyUIController.HideSelected(); });
            btn_hideOther.onClick.AddListener(() => { anatomyUIController.HideOther(); });

            btn_transparentSel.onClick.AddListener(() => { anatomyUIController.TransparentSelected(); });
            btn_transparentOther.onClick.AddListener(() => { anatomyUIController.TransparentOther(); });

            btn_selectOther.onClick.AddListener(() => { anatomyUIController.SelectOther(); });

            // Template object that CreateIconButton clones for each link toggle.
            btn_link = UIObject.transform.FindChildByName("Button_").gameObject;
            lickbuttonParent = UIObject.transform.FindChildByName("LinkButtonPanel");
            // Layout group whose spacing UpdateIconListPanel adjusts after each rebuild.
            _HorizontalLayoutGroup = lickbuttonParent.GetComponent<HorizontalLayoutGroup>();
            anatomyViewModel.Bind<ModelInfomation>(AnatomyViewModel.MODELINFOMATION, UpdatePanel);

            anatomyViewModel.Bind<bool>(AnatomyViewModel.INFOPANEL_ENABLE, SetInfoPanelBgEnable);
            anatomyViewModel.Bind<bool>(AnatomyViewModel.PANELANIMATION, OnEnableAnim);

            btn_closeInfo.onClick.AddListener(OnClickCloseInfo);



            btn_exit.onClick.AddListener(
                () =>
                {
                    if (anatomyViewModel.AppQuit != null)
                    {
                        anatomyViewModel.AppQuit.Invoke();
                    }
                }
                );

            btn_back.onClick.AddListener(OnClickBackModelInShow);
            // The list is cleared before UpdateIconListPanel subscribes below, so this clear does
            // not reach this panel's handler.
            anatomyViewModel.CurrentExtensionList.Clear();
            // Each change in the loaded model count updates isQuit and the back button state.
            anatomyViewModel.Bind<int>(AnatomyViewModel.LOADEDMODEL_COUNT, SetBackEnable);

            anatomyViewModel.ClickAnatomyModelView += ClickObject;
            anatomyViewModel.LoadReset += OnReset;
            anatomyViewModel.CurrentExtensionList.OnValueChanged += UpdateIconListPanel;

        }




        public override void ShowView(Action _action = null)
        {
            base.ShowView(_action);
        }

        public override void HideView(Action _action = null)
        {
            base.HideView(_action);
            Debug.Log("hide view!");
        }

        public override void Dispose()
        {
            base.Dispose();
            anatomyViewModel.CurrentExtensionList.OnValueChanged -= UpdateIconListPanel;

            anatomyViewModel.UnBind<int>(AnatomyViewModel.LOADEDMODEL_COUNT, SetBackEnable);
            anatomyViewModel.UnBind<ModelInfomation>(AnatomyViewModel.MODELINFOMATION, UpdatePanel);

            anatomyViewModel.UnBind<bool>(AnatomyViewModel.INFOPANEL_ENABLE, SetInfoPanelBgEnable);


            anatomyViewModel.LoadReset -= OnReset;

            anatomyViewModel.ClickAnatomyModelView -= ClickObject;

            anatomyViewModel.UnBind<bool>(AnatomyViewModel.PANELANIMATION, OnEnableAnim);
        }



        /// <summary>
        /// Tints both the child Image and the child Text named "Image" and "Text", so the button
        /// needs both children.
        /// </summary>
        void SetButtonColor(Button _button, Color _color)
        {
            _button.transform.FindChildByName<Image>("Image").color = _color;
            _button.transform.FindChildByName<Text>("Text").color = _color;
        }

        /// <summary>
        /// Rebuilds the link row from the new extension list. A null list leaves the row empty and
        /// also skips the spacing update. With an empty list, maxTextLength keeps its previous
        /// value for the spacing check.
        /// </summary>
        void UpdateIconListPanel(List<ModelExtensionInfo> _oldInfo, List<ModelExtensionInfo> _newInfo)
        {
            ClearLinkButton();
            if (_newInfo == null)
            {
                return;
            }
            currentExtInfo = _newInfo;
            if (currentExtInfo.Count > 0)
            {
                string _previewPath = anatomyViewModel.LoadModelPath + "/" + PREVIEW_PICTURE;
                maxTextLength = 0;
                // Entries are created from last to second, and the first entry is created last.
                // Each new toggle moves to the front, so [A,B,C] ends up displayed as A,B,C.
                for (int i = currentExtInfo.Count - 1; i >= 1; i--)
                {
                    CreateIconButton(currentExtInfo[i]);
                }
                // The first entry is the main model. Its preview comes from the model folder root
                // rather than a subfolder, and its toggle starts on.
                Toggle _toggle = CreateIconButton(currentExtInfo[0], _previewPath, true);
            }

            if (maxTextLength > linkWidth + spacing)
            {
                _HorizontalLayoutGroup.spacing = maxTextLength - linkWidth;
            }
            else
            {
                _HorizontalLayoutGroup.spacing = spacing;
            }
        }


        /// <summary>
        /// Downloads the URL with WWW and yields until the request is done. The callback gets a
        /// sprite only when the request reports no error, so a failed load leaves the icon
        /// unchanged.
        /// </summary>
        IEnumerator LoadSprite(string url, Action<Sprite> _action)
        {
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (www.error == null && _action != null)
                {
                    _action(ImageUtil.Byte2Sprite(www.bytes));
                }
            }
        }

        /// <summary>
        /// 创建ICON
        /// </summary>
        /// <returns>The icon button.</returns>
        /// <param name="_exInfo">Ex info.</param>
        /// <param name="preview_path">Preview path.</param>
        /// <param name="isMianModel">Is main model.</param>
        Toggle CreateIconButton(ModelExtensionInfo _exInfo, string preview_path, bool isMianModel = false)
        {
            if (dicButton.ContainsKey(_exInfo.Id))
            {
                return dicButton[_exInfo.Id];
            }

            GameObject _link = GameObject.Instantiate(btn_link);
            _link.SetActive(true);
            _link.transform.parent = lickbuttonParent;
            _link.transform.localScale = Vector3.one;
            _link.transform.SetAsFirstSibling();

            Toggle _toggle = _link.GetComponent<Toggle>();
            // isOn is set here, before any listener is attached, so turning the main toggle on
            // does not trigger a load.
            _toggle.isOn = false;

            if (isMianModel)
            {

                _toggle.isOn = true;
            }

            Image _icon = _link.transform.FindChildByName<Image>("Icon");
            Text _name = _link.transform.FindChildByName<Text>("Text");
            _name.text = GetName(_exInfo.NameCN, _exInfo.NameEN);



            // Rough width estimate of font size times character count. For example, size 20 with
            // "A / B" (5 characters) gives 100.
            float _tempWidth = _name.fontSize * _name.text.Length;


            if (maxTextLength < _tempWidth)
            {

                maxTextLength = _tempWidth;
            }


            Debug.Log("preview_path:" + preview_path);


            // Paths under the streaming-assets path load through a WWW coroutine started on the
            // UIManager singleton. Other paths read the file bytes synchronously.
            if (anatomyViewModel.LoadModelPath.Contains(STABLE_PATH.STREAM_ASSETS_PATH))
            {
                var coroutine = MonoSingleton<UIManager>.Instance.StartCoroutine(LoadSprite(preview_path, (s) => { _icon.sprite = s; }));
            }
            else
            {
                Sprite _previewSprite = ImageUtil.Byte2Sprite(FileUtil.ReadFileWithByte(preview_path));
                _icon.sprite = _previewSprite;
            }


            linkIconList.Add(_link);

			// resPath, built with Path.Combine, is what gets loaded. The "/"-joined paths below
			// serve only the CURRENT_PATH_FILE check.
			string resPath =Path.Combine (anatomyViewModel.LoadModelPath, _exInfo.Content);
            switch (_exInfo.Type)
            {
                case "model":
                    {
                        string _modelPath = anatomyViewModel.LoadModelPath + "/" + _exInfo.Content;

                        // The load runs only when the toggle turns on. The back-button check runs
                        // on both on and off.
                        _toggle.onValueChanged.AddListener((p) =>
                        {
                            if (p)
                            {
                                MonoSingleton<AnatomyManager>.Instance.Load(resPath, null);
                            }

                            if (_modelPath.Contains(STABLE_PATH.CURRENT_PATH_FILE))
                            {
                                if (!btn_back.interactable)
                                {
                                    SetBtnBackActive(true);
                                }
                            }

                        });
                        break;
                    }
                // Notes and ARCheck entries get a toggle with no listener, so selecting them loads
                // nothing.
                case "notes":
                case "ARCheck":
                    break;

                case "scene":
                    {
                        string _scenePath = anatomyViewModel.LoadModelPath + "/" + _exInfo.Content;
                        _toggle.onValueChanged.AddListener((p) =>
                        {
                            if (p)
                            {
                                MonoSingleton<AnatomyManager>.Instance.Load(resPath, null);
                            }

                            if (_scenePath.Contains(STABLE_PATH.CURRENT_PATH_FILE))
                            {
                                if (!btn_back.interactable)
                                {
                                    SetBtnBackActive(true);
                                }
                            }
                        });
                        break;
                    }
            }



            // Stored under the Id so a later call with the same Id reuses this toggle.
            dicButton[_exInfo.Id] = _toggle;


            return _toggle;

        }


        /// <summary>
        /// 创建ICON
        /// </summary>
        /// <returns>The icon button.</returns>
        /// <param name="_exInfo">Ex info.</param>
        Toggle CreateIconButton(ModelExtensionInfo _exInfo)
        {
            // Extension previews sit in a subfolder named by Content. For example, path "M" and
            // content "heart" give "M/heart/small_preview.png".
            string _previewPath = anatomyViewModel.LoadModelPath + "/" + _exInfo.Content + "/" + PREVIEW_PICTURE;
            return CreateIconButton(_exInfo, _previewPath);
        }

        /// <summary>
        /// 清空挂载在LinkButtonPanel下的button.
        /// </summary>
        void ClearLinkButton()
        {
            // Disables the back button, forgets the Id map and destroys every created link object.
            // Unity's Destroy takes effect at the end of the frame.
            SetBtnBackActive(false);
			
            dicButton.Clear();
            foreach (var item in linkIconList)
            {
                GameObject.Destroy(item);
            }

            linkIconList.Clear();
        }

        /// <summary>
        /// A count of 2 or more enables the back button and clears isQuit. A count of 1 or 0
        /// disables the button and sets isQuit.
        /// </summary>
        void SetBackEnable(int _old, int _new)
        {
            Debug.Log("load model count:" + _new);
            isQuit = (_new > 1) ? false : true;

            SetBtnBackActive(_new > 1);
        }
        /// <summary>
        /// A count below one disables the five selection buttons and tints them gray. Otherwise
        /// they are enabled and given their own colors.
        /// </summary>
        void SetButtonEnabel(int _old, int _new)
        {
            if (_new < 1)
            {
                btn_hideSel.interactable = false;
				btn_hideOther.interactable = false;

                btn_transparentSel.interactable = false;
                btn_transparentOther.interactable = false;

                btn_selectOther.interactable = false;
                SetButtonColor(btn_hideSel, Util.RGBToColor(128, 122, 114));
                SetButtonColor(btn_hideOther, Util.RGBToColor(128, 122, 114));
                SetButtonColor(btn_transparentSel, Util.RGBToColor(128, 122, 114));
                SetButtonColor(btn_transparentOther, Util.RGBToColor(128, 122, 114));
                SetButtonColor(btn_selectOther, Util.RGBToColor(128, 122, 114));
            }
            else
            {
                btn_hideSel.interactable = true;
                btn_hideOther.interactable = true;

                btn_transparentSel.interactable = true;
                btn_transparentOther.interactable = true;

                btn_selectOther.interactable = true;
                SetButtonColor(btn_hideSel, Util.RGBToColor(222, 157, 112));
                SetButtonColor(btn_hideOther, Util.RGBToColor(222, 157, 112));
                SetButtonColor(btn_transparentSel, Util.RGBToColor(37, 107, 185));
                SetButtonColor(btn_transparentOther, Util.RGBToColor(37, 107, 185));
                SetButtonColor(btn_selectOther, Util.RGBToColor(255, 255, 255));
            }

        }
        /// <summary>
        /// Only the new value matters. When shown, the height is the text's preferred height
        /// clamped to 135–220, plus 30: 300 gives 250 and 50 gives 165. The width is fixed at 213.
        /// </summary>
        void SetInfoPanelBgEnable(bool _old, bool _new)
        {
            if (_new)
            {

                infoPanel.gameObject.SetActive(true);
                float _infoHeight = Mathf.Clamp(contentTextArea.preferredHeight, 135, 220) + 30;
                Debug.Log(_infoHeight);
                infoPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(213, _infoHeight);
            }
            else
            {

                infoPanel.gameObject.SetActive(false);
            }
            infoPanelEnable = _new;
        }

        /// <summary>
        /// The selection buttons are allowed only for MODEL, NOTE and ARCHECK types. Any other
        /// type, or no current model, turns them off.
        /// </summary>
        void IsShowBbuttonPanel()
        {
            var _control = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl;
            Debug.Log(_control);
            if (_control != null)
            {
                if (_control.modelType == ModelType.MODEL || _control.modelType == ModelType.NOTE || _control.modelType == ModelType.ARCHECK)
                {
                    isShowBtnPanel = true;
                }
                else
                {
                    isShowBtnPanel = false;
                }
            }
            else
            {
                isShowBtnPanel = false;
            }
        }

        /// <summary>
        /// A null object hides the selection buttons, closes the description and puts the thumbnail
        /// at Y 27 + offset. Any other object shows the buttons and lifts the thumbnail 76 units,
        /// to 103 + offset.
        /// </summary>
        void ClickObject(IAnatomyModelView _obj)
        {
            if (!isShowBtnPanel)
            {
                return;
            }
            Debug.Log(contentTextArea.preferredHeight);
            if (_obj == null)
            {
                buttonPanel.localScale = Vector3.zero;

                // The first argument is ignored by SetInfoPanelBgEnable, so only false here
                // matters.
                SetInfoPanelBgEnable(infoPanelEnable == false, false);
                infoPanelEnable = false;
                modelThumbPanel.anchoredPosition = new Vector2(40.3f, 27f + modelThumbPanelOffsetY);
            }
            else
            {
                buttonPanel.localScale = Vector3.one;
                modelThumbPanel.anchoredPosition = new Vector2(40.3f, 103f + modelThumbPanelOffsetY);
            }

            anatomyViewModel.AnatomyInfoPanelHeight.Value = bottomPanel.GetComponent<RectTransform>().rect.height;
        }

        /// <summary>
        /// Same show or hide logic as the IAnatomyModelView overload, but with no isShowBtnPanel
        /// gate, no offset and no height update.
        /// </summary>
        void ClickObject(GameObject _obj)
        {
            if (_obj == null)
            {
                buttonPanel.localScale = Vector3.zero;

                SetInfoPanelBgEnable(infoPanelEnable == false, false);
                infoPanelEnable = false;
                modelThumbPanel.anchoredPosition = new Vector2(40.3f, 27f);
            }
            else
            {
                buttonPanel.localScale = Vector3.one;
                modelThumbPanel.anchoredPosition = new Vector2(40.3f, 103f);
            }
        }

        /// <summary>
        /// Collapses the tools and selection panels, clears the description flag, returns the
        /// thumbnail to Y 27 and publishes the new bottom panel height.
        /// </summary>
        void OnReset()
        {
            toolPanel.localScale = Vector3.zero;

            buttonPanel.localScale = Vector3.zero;
            infoPanelEnable = false;
            modelThumbPanel.anchoredPosition = new Vector2(40.3f, 27f);

            anatomyViewModel.AnatomyInfoPanelHeight.Value = bottomPanel.GetComponent<RectTransform>().rect.height;
        }
        void SetThumbPanel(bool _flag)
        {
        }

        /// <summary>
        /// A null new value falls back to bundleInfo, or returns if that is also null. The name,
        /// description and audio are then refreshed from the chosen information.
        /// </summary>
        void UpdatePanel(ModelInfomation _old, ModelInfomation _new)
        {
            ModelInfomation info = _new;
            if (info == null)
            {
                if (bundleInfo == null)
                {
                    return;
                }
                else
                {
                    info = bundleInfo;
                }
            }

            Debug.Log(info.NameEN + "   infoText: " + info.Resume);

            txt_NameCN.text = GetName(info.NameCN, info.NameEN);
            infoNameIcon.gameObject.SetActive(true);

            // The Chinese name length is used unless the English name is longer, in which case
            // half its length is used with integer division. For example, 3 and "Heart" give 5 / 2
            // = 2.
            int nameLength = info.NameCN.Length;

            if (!string.IsNullOrEmpty(info.NameEN))
            {
                if (nameLength < info.NameEN.Length)
                {
                    nameLength = info.NameEN.Length / 2;
                }
            }


            // Places the name marker left of the label. With a length of 2 and font size 24, x =
            // -48 / 2.2 - 5 ≈ -26.8.
            infoNameIcon.localPosition = new Vector3(-(nameLength * txt_NameCN.fontSize) / (2.2f * 1) - 5, 0.1f, -0.4f);
            // A null or whitespace-only Resume hides the description panel and makes name clicks
            // do nothing.
            if (info.Resume == null || string.IsNullOrEmpty(info.Resume.Trim()))
            {
                isShowInfoContent = false;

                infoPanel.gameObject.SetActive(false);

                infoPanelEnable = false;


                contentTextArea.text = "";

            }
            else
            {
                isShowInfoContent = true;



                contentTextArea.text = "" + info.Resume;

                Debug.Log("" + contentTextArea.preferredHeight);
            }
            PlayAssets(info);
        }

        /// <summary>
        /// 设置退出按钮的属性
        /// </summary>
        /// <param name="op">If set to <c>true</c> op.</param>
        void SetBtnBackActive(bool op)
        {
            Debug.Log("退出按钮:" + op.ToString());
            if (btn_back != null)
            {
                btn_back.interactable = op;
                if (op)
                {
                    btn_back.transform.FindChildByName<Image>("Image").color = Color.white;
                    btn_back.transform.FindChildByName<Text>("Text").color = Color.white;


                }
                else
                {
                    btn_back.transform.FindChildByName<Image>("Image").color = Color.gray;
                    btn_back.transform.FindChildByName<Text>("Text").color = Color.gray;
                }
            }
        }
        /// <summary>
        /// 取得显示的文字
        /// </summary>
        /// <returns>The name.</returns>
        /// <param name="_nameCN">Name c.</param>
        /// <param name="_nameEN">Name e.</param>
        string GetName(string _nameCN, string _nameEN)
        {
            string _name = _nameCN;
            if (!string.IsNullOrEmpty(_nameEN))
            {
                _name = _name + " / " + _nameEN;
            }
            return _name;
        }


        void OnEnableAnim(bool _old, bool _new)
        {
        }

        /// <summary>
        /// When an audio path exists, this builds an audio menu entry and sends it through
        /// ModelMenuMsgControl to the IMenuListMsg from the context.
        /// </summary>
        void PlayAssets(ModelInfomation info)
        {
            if (info != null)
            {
                if (!string.IsNullOrEmpty(info.AudioPath))
                {
                    TreeMenuData _treeMenuData = new TreeMenuData();
                    _treeMenuData.Id = info.Id;
                    _treeMenuData.Name = info.NameCN;
                    _treeMenuData.Type = LanguageMenu.LANGUAGE_AUDIO;
                    _treeMenuData.Value = info.AudioPath;

                    Singleton<ModelMenuMsgControl>.Instance.SendMsgBy(_treeMenuData, SimpleContext.Get<IMenuListMsg>());
                }

            }
        }

        /// <summary>
        /// Toggles the description panel, but only when there is text to show.
        /// </summary>
        void OnClickShowInfo()
        {
            if (!isShowInfoContent)
            {
                return;
            }
            Debug.Log(infoPanelEnable == false);
            SetInfoPanelBgEnable(infoPanelEnable == false, infoPanelEnable == false);
        }

        /// <summary>
        /// Opens the tools panel by scaling it to one, as the btn_tools listener does.
        /// </summary>
        void OnClickSetup()
        {
            toolPanel.localScale = Vector3.one;
        }

        void OnClickCloseToolsPanel()
        {
            toolPanel.localScale = Vector3.zero;
        }


        void OnClickNote()
        {
            anatomyUIController.OnNote();
        }

        void OnClickLink()
        {
            anatomyUIController.OnHelp();
        }

        void OnClickHelp()
        {
            anatomyUIController.OnSetUp();
        }

        void OnClickSelHide()
        {
            anatomyUIController.HideSelected();
        }

        void OnClickHideOther()
        {
            anatomyUIController.HideOther();
        }

        void OnClickSelTransparent()
        {
            anatomyUIController.TransparentSelected();
        }

        void OnClickTransparentOther()
        {
            anatomyUIController.TransparentOther();
        }

        void OnSelectOther()
        {
            anatomyUIController.SelectOther();
        }

        /// <summary>
        /// Hides the description panel. SetInfoPanelBgEnable also clears infoPanelEnable.
        /// </summary>
        void OnClickCloseInfo()
        {
            SetInfoPanelBgEnable(infoPanelEnable == false, false);
        }

        /// <summary>
        /// Calls AppQuit only when it has a subscriber, as the exit button listener does.
        /// </summary>
        void OnClickQuit()
        {
            if (anatomyViewModel.AppQuit != null)
            {
                anatomyViewModel.AppQuit.Invoke();
            }
        }

        /// <summary>
        /// Goes back to the previous model only while more than one model is loaded.
        /// </summary>
        void OnClickBackModelInShow()
        {
            if (!isQuit)
            {
                anatomyUIController.OnBackModel();
            }
        }
    }
}
