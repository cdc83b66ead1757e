/*
 * Lists the screen sizes the display reports as toggles, and applies the chosen one full screen
 * when the close button is pressed. Each ShowView rebuilds the list from Screen.resolutions and
 * HideView destroys it, so the two calls must alternate. Each toggle carries its position in
 * sreenRects at the end of its name. Its change handler parses that back into selectIndex, which
 * OnClickConfirm reads. After applying a size, the window dispatches a CHANGE event tagged
 * CHANGE_WINDOW through ManagerCenter.
 */
using SELBETO.UI;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LX.Data;
using Loxodon;

namespace SELBETO.Anatomy
{
    [CustomUIClass(UIViewNames.ResolutionWindow, typeof(ResolutionWindow))]

    public class ResolutionWindow : AnimationUIViewBase
    {
        private RectTransform rectTranParent;
        private Toggle toggle;
        private int selectIndex = 0;
        private Resolution[] resolutions;
        private List<Toggle> toggles = new List<Toggle>();
        private List<Resolution> sreenRects = new List<Resolution>();
        public ResolutionWindow()
        {
            UIDisType.mUIViewType = UIViewType.ToolBarPanel;
            UIDisType.mUIViewMode = UIViewMode.HideOther;
            UIDisType.mUIPierceType = UIPierceType.NotPierce;
        }

        /// <summary>
        /// Looks up the list parent and the template toggle, which stays as the source for every
        /// cloned entry. The close button is wired to OnClickConfirm, so closing the window is what
        /// applies the selection.
        /// </summary>
        public override void InitView()
        {
            rectTranParent = UIObject.transform.FindChildByName<RectTransform>("Group");//父级
            toggle = UIObject.transform.FindChildByName<Toggle>("ToggleButton");//子级按钮
            UIObject.transform.FindChildByName<Button>("BtnClose").onClick.AddListener(OnClickConfirm);
        }

        public override void ShowView(System.Action _action = null)
        {
            base.ShowView(_action);
            resolutions = Screen.resolutions;
            var w = 0;
            var h = 0;
            int count = 0;
            // Walks the array from its last entry down. Example: with entries 1280x720@60,
            // 1920x1080@60 and 1920x1080@144, the walk lists 1920x1080 as entry 0, skips the
            // second 1920x1080, and lists 1280x720 as entry 1.
            for (int i = resolutions.Length - 1; i >= 0; i =i-1) 
            {
                // Skips an entry whose size equals the one listed just before it, the same size at
                // another refresh rate. w and h start at 0, so the first entry is always listed.
                if (w != resolutions[i].width||h != resolutions[i].height)
                {
                    Toggle itemToggle = GameObject.Instantiate(toggle);
                    itemToggle.gameObject.SetActive(true);
                    itemToggle.transform.SetParent(rectTranParent);
                    itemToggle.onValueChanged.AddListener(delegate (bool p)//监听值改变
                    {
                        if (p)
                        {
                            // The name has the form "Resolutin:N", so element 1 of the split is N.
                            // That is the same index the entry got in sreenRects, because count
                            // and the list grow together.
                            selectIndex = int.Parse(itemToggle.name.Split(new char[]{':'})[1]);
                            Debug.Log("科技号码是多少" + selectIndex);
                        }
                    });
                    itemToggle.transform.FindChildByName<Text>("Text").text = resolutions[i].width.ToString() + " x " + resolutions[i].height;//设置toggle的内容
                    w = resolutions[i].width;
                    h = resolutions[i].height;
                    // The name must be set before isOn is switched on below, because switching a
                    // toggle on from off raises onValueChanged, and its handler parses this name.
                    itemToggle.name = "Resolutin:" + count;
                    if (w == Screen.currentResolution.width && h == Screen.currentResolution.height)//比较是否为同一个分辨率
                    {
                        itemToggle.isOn = true;
                    }
                    sreenRects.Add(resolutions[i]);
                    toggles.Add(itemToggle);
                    count++;
                }
            }
        }

        public override void HideView(System.Action _action = null)
        {
            base.HideView(_action);
            // resolutions is non-null only after a ShowView, so a hide without a prior show leaves
            // the lists alone. selectIndex is reset either way, so the next show starts from entry
            // 0 unless the current size switches its toggle on.
            if (resolutions != null)
            {
                for (int i = 0; i < toggles.Count; i++)
                {
                    GameObject.Destroy(toggles[i].gameObject);
                }
                toggles.Clear();
                sreenRects.Clear();
                resolutions = null;
            }
            selectIndex = 0;
        }

        private void OnClickConfirm()
        {
            // With an empty list, Count is 0 and nothing happens. Otherwise the size at
            // selectIndex is applied in full-screen mode, which is entry 0 when no toggle was
            // switched on.
            if (selectIndex<sreenRects.Count)
            {
                Debug.Log("给我点击反馈");
                Screen.SetResolution(sreenRects[selectIndex].width, sreenRects[selectIndex].height, true);
                ManagerCenter.Dispatch(ManagerEvents.CHANGE, DataTag.CHANGE_WINDOW, true);//回传，创建提示Toast

            }
        }
    }

}
