/*
 * Scrollbar-based progress bar that moves itself under the object tagged UICanvas on Awake and
 * shows progress as the scrollbar's size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
    public class ProgressBarUI : ProgressBarBase
    {
        public Text InfoText;
        public Scrollbar ProgressBarObj;

        protected override void Awake()
        {
            GameObject obj = GameObject.FindGameObjectWithTag("UICanvas");

            transform.SetParent(obj.transform);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            (transform as RectTransform).sizeDelta = Vector2.zero;
            // As the last sibling it is drawn on top of the other children of the canvas.
            transform.SetAsLastSibling();

            base.Awake();

            // Must follow base.Awake, which sets BarObj.
            if (ProgressBarObj == null)
            {
                ProgressBarObj = BarObj.GetComponentInChildren<Scrollbar>();
            }
        }

        public override void SetProgressBar(float _value)
        {
            // Scrollbar.size is the 0–1 handle fraction, so a progress of 0.5 fills half the bar.
            ProgressBarObj.size = _value;
        }

        protected override void SetInfo(string _info)
        {
            base.SetInfo(_info);

            InfoText.text = _info;
            
        }
    }
}
