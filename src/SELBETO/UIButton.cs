/*
 * Button whose pointer enter and exit also tint every Image under it with the highlighted or
 * normal color from its color block.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SELBETO
{
    public class UIButton : Button
    {
        public Image[] ChildSprites;
        protected override void Awake()
        {
            base.Awake();
            // GetComponentsInChildren includes this object's own Image. Images added to children
            // after Awake are not tinted.
            ChildSprites = transform.GetComponentsInChildren<Image>();
        }
        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            for (int i = 0; i < ChildSprites.Length; i++)
            {
                ChildSprites[i].color = colors.highlightedColor;
            }
        }
        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            for (int i = 0; i < ChildSprites.Length; i++)
            {
                ChildSprites[i].color = colors.normalColor;
            }
        }
    }
}
