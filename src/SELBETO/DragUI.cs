/*
 * Moves a UI RectTransform with the pointer while keeping the spot where it was grabbed under the
 * finger, and clamps the result to Range. OnBeginDrag records the offset between the pointer's
 * local point in the parent and the target's anchored position. Each OnDrag converts the new
 * pointer point the same way, subtracts that offset, clamps it through CheckPos and writes
 * anchoredPosition. Callers must pass the same parent and target to both methods, and the wrapped
 * event data must be a PointerEventData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SELBETO
{
    /// <summary>
    /// 用于拖到物体位置计算
    /// </summary>
    public class DragUI
    {

        //是否拖拽中
        private bool mIsDraging = false;
        /// <summary>
        /// 是否正在拖拽
        /// </summary>
        public bool IsDraging
        {
            get { return mIsDraging; }
        }

        //拖拽偏移量
        Vector2 dragOffset = Vector2.zero;
        //范围
        public Vector2 Range;
        /// <summary>
        /// 检测目标pos是否合理，不合理的话按照限制设置
        /// </summary>
        protected Vector2 CheckPos(Vector2 _pos)
        {
            return CheckPos(_pos.x, _pos.y);
        }
        /// <summary>
        /// 检测目标pos是否合理，不合理的话按照限制设置
        /// </summary>
        protected Vector2 CheckPos(float x, float y)
        {
            //x < 0若小于限制的一半则为限制的一半, 大于限制则为限制
            if (x < 0.5f * Range.x)
            {
                // X is clamped to [0.5*Range.x, Range.x]. With Range (800, 600), x=100 becomes 400
                // and x=900 becomes 800.
                x = 0.5f * Range.x;
            }
            else if (x > Range.x)
            {
                x = Range.x;
            }
            //y本身已为负数，要转成正数比较，y为正数所以转化以后为负数
            if (y > Range.y)
            {
                // Y is clamped to [-0.5*Range.y, Range.y]. With Range.y 600, y=700 becomes 600 and
                // y=-500 becomes -300.
                y = Range.y;
            }
            else if (y < -0.5f * Range.y)
            {
                y = -0.5f * Range.y;
            }

            return new Vector2(x, y);
        }
        /// <summary>
        /// 检测目标pos是否合理，不合理的话按照限制设置
        /// </summary>
        protected Vector3 GetPos3d(float x, float y)
        {
            //x < 0若小于限制的一半则为限制的一半, 大于限制则为限制
            if (x < 0.5f * Range.x)
            {
                x = 0.5f * Range.x;
            }
            else if (x > Range.x)
            {
                x = Range.x;
            }
            //y本身已为负数，要转成正数比较，y为正数所以转化以后为负数
            if (y > Range.y)
            {
                y = Range.y;
            }
            else if (y < -0.5f * Range.y)
            {
                y = -0.5f * Range.y;
            }

            // Uses the same clamping as CheckPos, but returns a Vector3 with z fixed at 0.
            return new Vector3(x, y, 0);
        }
        /// <summary>
        /// 记录开始拖动的位置
        /// </summary>
        /// <param name="p"></param>
        public void OnBeginDrag(RectTransform _parent, RectTransform _target, EventData _p)
        {
            // The "as" cast yields null for any other event type, and reading eventData.position
            // would then throw.
            PointerEventData eventData = _p.Eventdata as PointerEventData;
            //计算拖拽偏移
            Vector2 localPos;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_parent, eventData.position, eventData.pressEventCamera, out localPos))
            {
                // Updated only when the conversion succeeds; otherwise the offset left from the
                // previous drag stays.
                dragOffset = localPos - _target.anchoredPosition;
            }
        }
        /// <summary>
        /// 拖拽中
        /// </summary>
        /// <param name="p"></param>
        public void OnDrag(RectTransform _parent, RectTransform _target, EventData _p)
        {
            // Set on drag events and cleared in OnEndDrag.
            mIsDraging = true;
            PointerEventData eventData = _p.Eventdata as PointerEventData;
            //计算拖拽偏移
            Vector2 localPos;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_parent, eventData.position, eventData.pressEventCamera, out localPos))
            {
                // For example, offset (20,10) and pointer local point (520,110) give (500,100)
                // before clamping.
                _target.anchoredPosition = CheckPos(localPos - dragOffset);
            }
        }
        /// <summary>
        /// 拖拽结束
        /// </summary>
        public void OnEndDrag()
        {
            mIsDraging = false;
        }
    }
}
