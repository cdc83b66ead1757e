/*
 * Mobile tree menu panel whose HideView only calls Hide and does not run TreeMenuPanel's own
 * HideView.
 */
using System;
using UnityEngine;

namespace SELBETO.Anatomy
{
    [CustomUIClass("MobileTreeMenuPanel", typeof(MobileTreeMenuPanel))]
    public class MobileTreeMenuPanel : TreeMenuPanel
    {
        public MobileTreeMenuPanel() : base()
        {
        }

        public override void HideView(Action _action = null)
        {
            Hide();
        }
    }
}
