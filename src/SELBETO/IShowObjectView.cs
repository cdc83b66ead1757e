/*
 * Declares a displayed part: its ID, Index, Name and Level, its shown, drag, transparency and
 * label states, the scene object, GameObject and Transform behind it, the VisibleChanged and
 * SelectedChanged callbacks that take a bool, and calls to highlight, show, hide, change
 * transparency, reset and toggle its label.
 */
using System;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 显示对象接口: a displayed part with selection, visibility, transparency and label state.
    /// </summary>
    public interface IShowObjectView
    {
        string ID { get; set; }

        string Index { get; set; }

        string Name { get; set; }

        int Level { get; set; }

        bool State { get; set; }

        bool IsDragEnable { get; set; }

        /// <summary>
        /// Read-only here; the interface changes transparency only through SetTransparent and
        /// SetNoTransparent.
        /// </summary>
        bool TransparentState { get; }

        bool SignLabelState { get; set; }

        ISceneObject SceneObject { get; }

        GameObject GameObject { get; }

        Transform Transform { get; }

        Action<bool> VisibleChanged { get; set; }

        Action<bool> SelectedChanged { get; set; }

        void DisplayHighLight();

        void DisplayNormal();

        void Show();

        void Hide();

        void ShowAll();

        void SetTransparent();

        void SetNoTransparent();

        void OnReset();

        void ShowSignLabel();

        void HideSignLabel();
    }
}
