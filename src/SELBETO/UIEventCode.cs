/*
 * Event-name constants for showing, hiding, updating, clearing and initialising UI, with a
 * parallel 3D set; each value equals its identifier, and each CodeParameter attribute repeats that
 * text.
 */
using xasset;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Loxodon.Framework.Execution;
using Loxodon.Framework.Contexts;
using Loxodon.Framework.Observables;
using Loxodon.Framework.Menus;

namespace SELBETO
{
    #region UI

    [CodeClass("UIEventCode", typeof(UIEventCode))]
    public class UIEventCode
    {
        [CodeParameter("UI_SHOW", "UI_SHOW")]
        public const string UI_SHOW = "UI_SHOW";
        [CodeParameter("UI_HIDE", "UI_HIDE")]
        public const string UI_HIDE = "UI_HIDE";
        [CodeParameter("UI_UPDATE", "UI_UPDATE")]
        public const string UI_UPDATE = "UI_UPDATE";
        [CodeParameter("UI_CLEAR", "UI_CLEAR")]
        public const string UI_CLEAR = "UI_CLEAR";
        [CodeParameter("UI_INITIAL", "UI_INITIAL")]
        public const string UI_INITIAL = "UI_INITIAL";
        /// <summary>
        /// UI_MODE is the only constant here without a CodeParameter attribute.
        /// </summary>
        public const string UI_MODE = "UI_MODE";

        /// <summary>
        /// The 3D constants mirror the 2D names with a "_3D" suffix, but there is no 3D counterpart
        /// of UI_CLEAR or UI_MODE.
        /// </summary>
        [CodeParameter("UI_INITIAL_3D", "UI_INITIAL_3D")]
        public const string UI_INITIAL_3D = "UI_INITIAL_3D";
        [CodeParameter("UI_SHOW_3D", "UI_SHOW_3D")]
        public const string UI_SHOW_3D = "UI_SHOW_3D";
        [CodeParameter("UI_HIDE_3D", "UI_HIDE_3D")]
        public const string UI_HIDE_3D = "UI_HIDE_3D";
        [CodeParameter("UI_UPDATE_3D", "UI_UPDATE_3D")]
        public const string UI_UPDATE_3D = "UI_UPDATE_3D";


    }
    #endregion
}
