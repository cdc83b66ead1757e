/*
 * Base for progress bars: setting Progress or Info stores the value and at once pushes it to
 * SetProgressBar or SetInfo, which subclasses implement to update the display.
 */
using UnityEngine;

namespace SELBETO
{
    public abstract class ProgressBarBase : MonoBehaviour, IProgressBar
    {
        protected GameObject BarObj;
        private float mProgress;
        private string mInfo;

        /**
        * 设置进度
        * @param _value
        */

        public abstract void SetProgressBar(float _value);

        public float Progress
        {
            get { return mProgress; }
            set
            {
                mProgress = value;
                SetProgressBar(value);
            }
        }

        public string Info
        {
            get { return mInfo; }
            set
            {
                mInfo = value;
                SetInfo(mInfo);
            }
        }

        /// <summary>
        /// Subclasses that override Awake must call this, since it registers the bar in
        /// SimpleContext and sets BarObj, which Show and Hide toggle.
        /// </summary>
        protected virtual void Awake()
        {
            SimpleContext.Regist<IProgressBar>(this);

            BarObj = gameObject;
        }

        public virtual void Show()
        {
            BarObj.SetActive(true);
        }

        public void Hide()
        {
            BarObj.SetActive(false);
        }

        protected virtual void SetInfo(string _info)
        {

        }
    }
}
