/*
 * A movable, editable note window built on Unity UI. Awake finds the child input field and close
 * button and attaches pointer, select and edit handlers to them. Pressing on the field marks this
 * panel as the controller's current note and records where inside the window it was grabbed;
 * moving the pointer then drags the window, with the pointer kept inside the screen. The field's
 * background fades when it loses selection, and the note is destroyed on close or when editing
 * ends with blank text. OnDestroy then tells NoteController to forget the note.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace SELBETO
{
    public class NotePanel : MonoBehaviour,InoteInfo
    {
        private string mID;
        private string mContent;
        /// <summary>
        /// Position reads and writes only this field; dragging moves window.anchoredPosition and
        /// leaves this value unchanged.
        /// </summary>
        public Vector3 mPosition;

        public string ID
        {
            get { return mID; }
            set { mID = value; }
        }
        public string Content
        {
            get { return mContent; }
            set { mContent = value; }
        }
        public Vector3 Position { get { return mPosition; } set { mPosition = value; } }

        /// <summary>
        /// Both accessors use InputFieldObj, which is assigned in Awake, so they need Awake to have
        /// run first.
        /// </summary>
        public bool IsForcus
        {
            get
            {
                return InputFieldObj.isFocused;
            }
            set
            {
                if (value)
                    InputFieldObj.ActivateInputField();
                else
                    InputFieldObj.DeactivateInputField();
               
            }
        }

        Image windowsBG;

        RectTransform window;

        Transform BtnClose;

        InputField InputFieldObj;

        void Awake()
        {
            InputFieldObj = Util.FindChildTrans(this.gameObject, "InputField").GetComponent<InputField>();
            // Activating the field at creation lets a new note take typing straight away.
            InputFieldObj.ActivateInputField();

            windowsBG = InputFieldObj.GetComponent<Image>();
            // The starting colour is captured here so the select and deselect handlers can restore
            // it or fade it.
            Color _bgnormalColor = windowsBG.color;

            BtnClose = Util.FindChildTrans(this.gameObject, "btnClose");
            window = transform as RectTransform;

            // Shared by the PointerDown and PointerMove closures: PointerDown sets it and
            // PointerMove reads it.
            Vector2 _offset = Vector2.zero;

            UIEventListener.AddListener(InputFieldObj.gameObject, EventTriggerType.PointerDown, (p) =>
            {
                NoteController.Instance.CurrentNotePanel = this;

                PointerEventData _evt = (p as EventData).Eventdata as PointerEventData;
                Vector2 localPos;
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(window.transform.parent as RectTransform, _evt.position, _evt.pressEventCamera, out localPos))
                {
                    float _posx = localPos.x;
                    float _posy = localPos.y;
                    // Example: with a 1920x1080 screen and localPos (-1000, 0), x becomes -40 and
                    // is clamped to 0, while y becomes 540.
                    Vector2 _tempPos = CheckPos(_posx + Screen.width * 0.5f, _posy + Screen.height * 0.5f, new Vector2(Screen.width, Screen.height));
                    // The offset is the grab point relative to the window, so the window does not
                    // jump to put its anchor under the pointer.
                    _offset.x = _tempPos.x - window.anchoredPosition.x;
                    _offset.y = _tempPos.y - window.anchoredPosition.y;
                }
            });

            UIEventListener.AddListener(InputFieldObj.gameObject, EventTriggerType.PointerMove, (p) =>
            {
                PointerEventData _evt = (p as EventData).Eventdata as PointerEventData;
                Vector2 localPos;
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(window.transform.parent as RectTransform, _evt.position, _evt.pressEventCamera, out localPos))
                {
                    float _posx = localPos.x;
                    float _posy = localPos.y;

                    // Subtracting the press-time offset keeps the same spot of the window under
                    // the pointer throughout the drag.
                    window.anchoredPosition = CheckPos(_posx + Screen.width * 0.5f, _posy + Screen.height * 0.5f, new Vector2(Screen.width, Screen.height)) - _offset;
                }
            });

            UIEventListener.AddListener(InputFieldObj.gameObject, EventTriggerType.Select, (p) =>
            {
                windowsBG.color = _bgnormalColor;
            });

            UIEventListener.AddListener(InputFieldObj.gameObject, EventTriggerType.Deselect, (p) =>
            {
                // Keeping the same RGB and only dropping alpha to 0.01 lets Select restore the
                // exact original colour.
                windowsBG.color = new Color(_bgnormalColor.r, _bgnormalColor.g, _bgnormalColor.b, 0.01f);
            });

            UIEventListener.AddListener(BtnClose.gameObject, EventTriggerType.PointerDown, (p) =>
            {
                Destroy(this.gameObject);
            });

            InputFieldObj.onEndEdit.AddListener(delegate (string o)
            {
                // Whitespace-only text counts as empty, so a blank note is removed once editing
                // ends.
                if (string.IsNullOrEmpty(InputFieldObj.text.Trim()))
                {
                    Destroy(gameObject);
                    Debug.Log("add a empty note");
                }

                Debug.Log("select the end field value is:" + o);
            });
        }

        /// <summary>
        /// Clamps each coordinate independently to the range 0 through _range; values already in
        /// range pass through unchanged.
        /// </summary>
        Vector2 CheckPos(float x,float y,Vector2 _range)
        {
            if (x < 0)
            {
                x = 0f;
            }
            else if (x > _range.x)
            {
                x = _range.x;
            }

            if (y > _range.y)
            {
                y = _range.y;
            }
            else if (y < 0)
            {
                y = 0f;
            }
            return new Vector2(x, y);
        }

        private void OnDestroy()
        {
            // Runs for every destruction path (close button, blank edit, Dispose), so the
            // controller always drops this note.
            NoteController.Instance.RemoveNote(this);
        }

        public void Dispose()
        {
            Destroy(gameObject);
        }
    }
}
