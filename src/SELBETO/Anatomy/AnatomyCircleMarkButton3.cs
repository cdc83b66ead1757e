/*
 * Sets up a circle mark that uses the big round effect node and stores the creation and click
 * callbacks. AnatomyMarkPointCtrl builds it for the "MarkButton3" style with its texture-swapping
 * handlers.
 */
namespace SELBETO.Anatomy
{
    using System;
    using UnityEngine;

    public class AnatomyCircleMarkButton3 : AnatomyCircleMark
    {
        public AnatomyCircleMarkButton3(Transform root, HotPointInfo hotPointInfos, Action<object, string> action, Action<string> clickEvent) : base(root, hotPointInfos)
        {
            Root = root;
            actionCreat = action;
            actionClick = clickEvent;
            markRootPath = "Root/MarkEffectBigRound";
            markButtonPath = "Root/MarkEffectBigRound/MarkIconPoint";
        }
    }
}
