/*
 * Sets up a circle mark that uses the small round effect node. Both constructors pass the
 * transform and hot point info to AnatomyCircleMark and point the mark and button paths at that
 * node.
 */
namespace SELBETO.Anatomy
{
    using System;
    using UnityEngine;

    public class AnatomyCircleMarkButton2 : AnatomyCircleMark
    {
        /// <summary>
        /// Both callbacks are null, so SetPointState in AnatomyMarkPointCtrl finds this mark but
        /// stops without invoking anything.
        /// </summary>
        public AnatomyCircleMarkButton2(Transform root, HotPointInfo hotPointInfos) : base(root, hotPointInfos)
        {
            Root = root;
            actionCreat = null;
            actionClick = null;
            markRootPath = "Root/MarkEffectSmallRound";
            markButtonPath = "Root/MarkEffectSmallRound/MarkIconPoint";
        }

        /// <summary>
        /// Unlike the first constructor, this one leaves Root unassigned here and stores the given
        /// creation and click callbacks.
        /// </summary>
        public AnatomyCircleMarkButton2(Transform root, HotPointInfo hotPointInfos, Action<object, string> action, Action<string> clickEvent) : base(root, hotPointInfos)
        {
            actionCreat = action;
            actionClick = clickEvent;
            markRootPath = "Root/MarkEffectSmallRound";
            markButtonPath = "Root/MarkEffectSmallRound/MarkIconPoint";
        }
    }
}
