/*
 * Shows the details panel for whatever is currently selected, either a model view or a sign label,
 * and lets the user act on that model. UpdateView decides which controls are usable and calls
 * SetInfo, which fills the texts and stores the audio, video and image paths that the media
 * buttons later use. The visibility, transparency, reverse-select and sign-label buttons forward
 * to ShowObjectManager and then re-align the toggles so that transparent and visible stay
 * consistent. Manager reset and show-all events put the toggles back to visible and opaque.
 */
using SELBETO;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选中对象任务栏
/// </summary>
[CustomUIClass("SelectedObjectWindow", typeof(SelectedObjectWindow))]
public class SelectedObjectWindow : ObjectShowerUIBase
{
	public InteractObjectData EyeData;
	public Dictionary<string, InteractObjectInfo> dicData = new Dictionary<string, InteractObjectInfo>();
	//UI节点
	private Toggle Toggle_Visible;
	private Toggle Toggle_Transparent;
	private Toggle Toggle_SelectOther;
	private Toggle Toggle_HideOther;
	private Toggle Toggle_Info;
	private Toggle Toggle_SignLabel;

	private Button btn_audio;
	private Button btn_video;
	private Button btn_img;
	private Text NameText;
	private Text EnNameText;
	private Text ContentText;
	private Transform InfoBg;

	private bool infoState = false;

	/// <summary>
	/// Sizes used by FoldInfoPanel and OpenInfoPanel: the info area is always 528 x 256.6, while
	/// the window switches between 540 x 170 folded and 540 x 404 open.
	/// </summary>
	private const float InfoBgWidth = 528;
	private const float InfoBgHeight = 246 + 10 + 0.6f;
	private const float BgWidth = 540;
	private const float BgMinHeight = 160 + 10 + 0;
	private const float BgMaxHeight = 394 + 10;

	/// <summary>
	/// Null when the window shows a sign label, in which case the object toggles are made
	/// non-interactable so their handlers return early.
	/// </summary>
	private IShowObjectView currentObjectView;
	private string audioPath;
	private string videoPath;
	private List<string> imgPath;

	/// <summary>
	/// Declares the window as a single exclusive window that does not let input pierce through.
	/// </summary>
	public SelectedObjectWindow()
	{
		UIDisType.mUIViewType = SELBETO.UI.UIViewType.WINDOW;
		UIDisType.mUIViewMode = SELBETO.UI.UIViewMode.ONLY_THIS;
		UIDisType.mUIPierceType = SELBETO.UI.UIPierceType.NONE;
	}

	public override void InitView()
	{
		base.InitView();
		EnNameText = Util.FindChildTrans(UIObject, "EnName").GetComponent<Text>();
		NameText = Util.FindChildTrans(UIObject, "Name").GetComponent<Text>();
		ContentText = Util.FindChildTrans(UIObject, "Content").GetComponent<Text>();
		Toggle_Visible = Util.FindChildTrans(UIObject, "Btn_Visible").GetComponent<Toggle>();
		Toggle_Transparent = Util.FindChildTrans(UIObject, "Btn_Transparent").GetComponent<Toggle>();
		Toggle_SelectOther = Util.FindChildTrans(UIObject, "Btn_SelectOther").GetComponent<Toggle>();
		Toggle_HideOther = Util.FindChildTrans(UIObject, "Btn_HideOther").GetComponent<Toggle>();
		Toggle_Info = Util.FindChildTrans(UIObject, "Btn_Info").GetComponent<Toggle>();
		Toggle_SignLabel = Util.FindChildTrans(UIObject, "Btn_SignLabel").GetComponent<Toggle>();

		btn_audio = Util.FindChildTrans(UIObject, "Btn_Audio").GetComponent<Button>();
		btn_video = Util.FindChildTrans(UIObject, "Btn_Video").GetComponent<Button>();
		btn_img = Util.FindChildTrans(UIObject, "Btn_Img").GetComponent<Button>();

		InfoBg = Util.FindChildTrans(UIObject, "InfoBg");
		// The listeners are attached before the initial isOn values are set, so any change of
		// value also refreshes the captions through ChangeState and ChangeTransparentState.
		Toggle_Visible.onValueChanged.AddListener(ChangeState);
		Toggle_Transparent.onValueChanged.AddListener(ChangeTransparentState);
		Toggle_Visible.isOn = true;
		Toggle_Transparent.isOn = false;
		Toggle_SelectOther.isOn = false;
		NameText = Util.FindChildTrans(UIObject, "Name").GetComponent<Text>();
		RegistButtonClickEvent("Btn_Audio", delegate { OnBtnAudioClick(); });
		RegistButtonClickEvent("Btn_Video", delegate { OnBtnVideoCilck(); });
		RegistButtonClickEvent("Btn_Img", delegate { OnBtnImgClick(); });
		RegistButtonClickEvent("Btn_Visible", delegate { OnBtnVisibleclick(); });
		RegistButtonClickEvent("Btn_Transparent", delegate { OnBtnTransparentState(); });
		RegistButtonClickEvent("Btn_SelectOther", delegate { BtnSelectOther(); });
		RegistButtonClickEvent("Btn_HideOther", delegate { ShowObjectManager.Instance.HideOther(); });
		Toggle_Info.onValueChanged.AddListener(ToggleInfo);
		RegistButtonClickEvent("Btn_SignLabel", delegate { BtnSignLabel(); });
		// The window always starts folded, at 540 x 170.
		FoldInfoPanel();

		// Both manager events restore the default toggle states through ResetState and
		// ShowAllState.
		ShowObjectManager.Instance.ResetAction += ResetState;
		ShowObjectManager.Instance.ShowAllAction += ShowAllState;
	}

	public override void UpdateView(object _uiData = null)
	{
		base.UpdateView(_uiData);
		// Data that is neither a model view nor a sign label changes nothing beyond the base
		// update.
		currentObjectView = _uiData as IShowObjectView;
		if (currentObjectView != null)
		{
			Toggle_Visible.interactable = true;
			Toggle_Transparent.interactable = true;
			Toggle_SelectOther.interactable = true;
			Toggle_SignLabel.interactable = true;
			Toggle_HideOther.interactable = true;
			// This evaluates to the view's State flag itself.
			Toggle_Visible.isOn = (currentObjectView.State ? 1 : 0).Equals(1);
			Toggle_Transparent.isOn = currentObjectView.TransparentState;
			Toggle_SelectOther.isOn = false;
			// SetInfo also enables or disables the audio, video and image buttons for this ID.
			SetInfo(currentObjectView.ID);
			Toggle_SignLabel.isOn = currentObjectView.SignLabelState;
		}
		else
		{
			// A sign label only gets its info shown, and every object action is disabled.
			var _label = _uiData as ISignLabel;
			if (_label != null)
			{
				Toggle_Visible.interactable = false;
				Toggle_Transparent.interactable = false;
				Toggle_SelectOther.interactable = false;
				Toggle_SignLabel.interactable = false;
				Toggle_HideOther.interactable = false;
				string _id = _label.ID;
				SetInfo(_id);
			}
		}
	}

	/// <summary>
	/// Only the outer window height changes between folded and open; the info background keeps the
	/// same size.
	/// </summary>
	private void FoldInfoPanel()
	{
		(InfoBg as RectTransform).sizeDelta = new Vector3(InfoBgWidth, InfoBgHeight);
		(UIObject.transform as RectTransform).sizeDelta = new Vector3(BgWidth, BgMinHeight);
	}

	private void OpenInfoPanel()
	{
		(InfoBg as RectTransform).sizeDelta = new Vector3(InfoBgWidth, InfoBgHeight);
		(UIObject.transform as RectTransform).sizeDelta = new Vector3(BgWidth, BgMaxHeight);
	}

	/// <summary>
	/// For an empty ID only the content text is replaced and the name and media buttons keep their
	/// previous state. With no detail record the name comes from the plain model data and every
	/// media button is disabled. Otherwise the stored paths decide which media buttons are usable,
	/// for example an empty Video string with two images enables the image button but not the video
	/// one.
	/// </summary>
	private void SetInfo(string _infoID)
	{
		if (string.IsNullOrEmpty(_infoID))
		{
			Debug.LogWarning("ID输入不能为空！");
			ContentText.text = "未添加该模型的详细介绍";
		}
		else
		{
			ModelInfo _detailInfo = ShowObjectManager.Instance.GetModelDetailInfoData(_infoID);
			if (_detailInfo == null)
			{
				EnNameText.text = string.Empty;
				var _datarg_ = ShowObjectManager.Instance.GetModeData(_infoID);
				NameText.text = _datarg_.Name;
				ContentText.text = "未添加该模型的详细介绍";
				audioPath = string.Empty;
				btn_audio.interactable = false;
				btn_video.interactable = false;
				btn_img.interactable = false;
			}
			else
			{
				string _enName = _detailInfo.EnName;
				string _name = _detailInfo.Name;
				string _content = _detailInfo.Info;
				audioPath = _detailInfo.EnAudio;
				videoPath = _detailInfo.Video;
				imgPath = _detailInfo.Images;
				btn_audio.interactable = !string.IsNullOrEmpty(audioPath);
				btn_video.interactable = !string.IsNullOrEmpty(videoPath);
				btn_img.interactable = imgPath.Count > 0;
				// The display name falls back to the raw ID when the record has no name.
				if (string.IsNullOrEmpty(_name) || _name == null)
				{
					NameText.text = _infoID;
				}
				else
				{
					NameText.text = _name;
				}
				if (string.IsNullOrEmpty(_enName) || _enName == null)
				{
					EnNameText.text = string.Empty;
				}
				else
				{
					EnNameText.text = string.Empty;
				}
				if (string.IsNullOrEmpty(_content))
				{
					ContentText.text = "未添加该模型的详细介绍";
				}
				else
				{
					ContentText.text = _content;
				}
			}
		}
	}

	private void SetVisible()
	{
		// Transparency is cleared before hiding or showing, and the transparent toggle is then
		// switched off to match.
		ShowObjectManager.Instance.SetNoTransparent();
		// When the visible toggle is off the object is hidden, otherwise it is shown.
		if (!Toggle_Visible.isOn)
		{
			ShowObjectManager.Instance.HideObjects(new string[1] { currentObjectView.ID });
		}
		else
		{
			ShowObjectManager.Instance.ShowObjects(new string[1] { currentObjectView.ID });
		}
		Toggle_Transparent.isOn = false;
	}

	private void SetTranspanretState()
	{
		// Changing transparency also shows the selected objects again, so the visible toggle is
		// forced on afterwards.
		if (Toggle_Transparent.isOn)
		{
			ShowObjectManager.Instance.SetTransparent();
		}
		else
		{
			ShowObjectManager.Instance.SetNoTransparent();
		}
		ShowObjectManager.Instance.ShowSelectObjects();
		Toggle_Visible.isOn = true;
	}

	#region 各种按钮点击事件

	///<summary>
	///音频介绍
	///</summary>
	private void OnBtnAudioClick()
	{
		// The media handlers depend on SetInfo having set both the button state and the path
		// fields.
		if (!btn_audio.interactable) return;
		if (!string.IsNullOrEmpty(audioPath))
		{
			AudioSource audio = SELBETO.AudioManager.Instance.PlaySound(audioPath);
		}
	}
	///<summary>
	///视频介绍
	///</summary>
	private void OnBtnVideoCilck()
	{
		if (!btn_video.interactable) return;
		// The video path is handed to another UI through a dispatched event under the key "Data".
		ManagerCenter.Dispatch(__ClientEvents.SaftyEvent.LoadUIElsePostion, ManagerCenter.DISPATCH_TIP, new MessageData<object, object>("Data", videoPath));
	}
	///<summary>
	///图片介绍
	///</summary>
	private void OnBtnImgClick()
	{
		if (!btn_img.interactable) return;
		// Only the first image path is dispatched.
		if (imgPath.Count != 0)
		{
			ManagerCenter.Dispatch(__ClientEvents.SaftyEvent.LoadUIElsePostion, ManagerCenter.DISPATCH_TIP, new MessageData<object, object>("Data", imgPath[0]));
		}
	}

	private void OnBtnVisibleclick()
	{
		if (!Toggle_Visible.interactable) return;
		SetVisible();
	}

	private void OnBtnTransparentState()
	{
		if (!Toggle_Transparent.interactable) return;
		SetTranspanretState();
	}

	private void BtnSelectOther()
	{
		if (!Toggle_SelectOther.interactable) return;
		// After the selection is reversed, every toggle returns to visible, opaque and not
		// selected.
		ShowObjectManager.Instance.SelectReverse();
		Toggle_Visible.isOn = true;
		Toggle_Transparent.isOn = false;
		Toggle_SelectOther.isOn = false;
	}

	private void ToggleInfo(bool o)
	{
		if (o)
		{
			OpenInfoPanel();
		}
		else
		{
			FoldInfoPanel();
		}
		// infoState records whether the panel is open.
		infoState = o;
	}

	private void BtnSignLabel()
	{
		if (!Toggle_SignLabel.interactable) return;
		// The toggle's current value decides whether labels are shown or hidden, and then the same
		// value is written back.
		if (!Toggle_SignLabel.isOn)
		{
			ShowObjectManager.Instance.HideSignLabel();
			Toggle_SignLabel.isOn = false;
		}
		else
		{
			ShowObjectManager.Instance.ShowSignLabel();
			Toggle_SignLabel.isOn = true;
		}
	}

	#endregion

	private void ResetState()
	{
		Toggle_Visible.isOn = true;
		Toggle_Transparent.isOn = false;
		Toggle_SelectOther.isOn = false;
	}

	private void ShowAllState()
	{
		Toggle_Visible.isOn = true;
		Toggle_Transparent.isOn = false;
		Toggle_SelectOther.isOn = false;
	}

	/// <summary>
	/// Updates the toggle's caption text to match its new value; ChangeTransparentState below does
	/// the same for the transparency toggle.
	/// </summary>
	private void ChangeState(bool o)
	{
		if (!o)
		{
			Toggle_Visible.GetComponentInChildren<Text>().text = "隐藏";
		}
		else
		{
			Toggle_Visible.GetComponentInChildren<Text>().text = "显示";
		}
	}

	private void ChangeTransparentState(bool o)
	{
		if (!o)
		{
			Toggle_Transparent.GetComponentInChildren<Text>().text = "不透明";
		}
		else
		{
			Toggle_Transparent.GetComponentInChildren<Text>().text = "透明";
		}
	}
}
