/*
 * Builds the login screen from a Resources prefab and keeps the shared view model's AuthorID in
 * step with the input field. The field starts with the author saved under the AnatomyAuthor
 * preference key; clicks are passed to ButtonAction, and Dispose destroys the screen.
 */
using SELBETO.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 登录UI
    /// </summary>
    public class LoginPanel : IDisposable
    {
        public Action ButtonAction;
        private InputField inputfield;
        private Button button;
        private GameObject UIObject;
        private Text error;
        protected AnatomyViewModel AnatomyViewModel;

        public LoginPanel()
        {
            this.AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            OnCreate();
        }

        private void OnCreate()
        {
            // The instance is stretched to fill its parent: anchors span 0 to 1 and sizeDelta is
            // zero.
            UIObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("SELBETO_UI/LoginUI"));
            RectTransform rect = UIObject.GetComponent<RectTransform>();
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = new Vector2(0, 0);
            UIUtil.AnchorUIChild(UIManager.Instance.CanvasObject, UIObject);

            inputfield = UIObject.GetComponentInChildren<InputField>();
            button = UIObject.GetComponentInChildren<Button>();
            error = UIObject.transform.FindChildByName<Text>("error");
            string author = PlayerPrefs.GetString("AnatomyAuthor");
            // This runs before the change listener is attached, so AuthorID is assigned directly
            // here rather than through OnInputFieldChange.
            if (!string.IsNullOrEmpty(author))
            {
                inputfield.text = author;
                AnatomyViewModel.AuthorID = author;
            }

            inputfield.onValueChanged.AddListener(OnInputFieldChange);

            button.onClick.AddListener(OnButtonClick);

        }

        /// <summary>
        /// Writes to the child Text found by the name error during OnCreate.
        /// </summary>
        public void SetError(string _error)
        {
            error.text = _error;
        }


        #region IDispose
        private bool disposedValue = false;
        /// <summary>
        /// Only the first call has any effect; with disposing true it clears the callback and
        /// references and destroys the UI object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.ButtonAction = null;
                    inputfield = null;
                    button = null;
                    GameObject.Destroy(UIObject);
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Non-empty input is trimmed, e.g. ' abc ' becomes 'abc'; empty or null input is stored as
        /// is.
        /// </summary>
        private void OnInputFieldChange(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                AnatomyViewModel.AuthorID = s.Trim();
            }
            else
                AnatomyViewModel.AuthorID = s;
        }

        /// <summary>
        /// With no ButtonAction assigned, a click does nothing.
        /// </summary>
        private void OnButtonClick()
        {
            if (ButtonAction != null)
            {
                ButtonAction();
            }
        }
    }

}
