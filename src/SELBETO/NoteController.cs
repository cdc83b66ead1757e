/*
 * A singleton controller for a note and drawing board. Most methods forward a tool command (brush
 * colour and size, opening and closing brush, eraser or arrow, undo, redo) to an Action hook set
 * by subscribers, then log it. It also tracks note panels: AddNote loads one from a prefab only
 * while the board is switched on, and RemoveNote drops one from the list. Open and Close bracket a
 * session. Open selects the brush with default size and colour, freezes the shown UI and sends
 * LOCKCONTROLLER "1". Close runs OnClose, disposes every note, unlocks, switches the board off and
 * re-shows the frozen UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
    /// <summary>
    /// 随心记事板管理控制器
    /// </summary>
    public class NoteController : CommandManagerBase, ISingleton, IDisposable
    {
        #region 参数
        /// <summary>
        /// 设置笔刷颜色
        /// </summary>
        public Action<object> OnSetBrushColor;
        /// <summary>
        /// 设置笔刷大小
        /// </summary>
        public Action<float> OnSetBrushSize;
        /// <summary>
        /// 打开笔刷
        /// </summary>
        public Action OnOpenBrush;
        /// <summary>
        /// 关闭笔刷
        /// </summary>
        public Action OnCloseBrush;
        /// <summary>
        /// 打开橡皮
        /// </summary>
        public Action OnOpenEraser;
        /// <summary>
        /// 关闭橡皮
        /// </summary>
        public Action OnCloseEraser;
        /// <summary>
        /// 打开箭头
        /// </summary>
        public Action OnOpenArrow;
        /// <summary>
        /// 关闭箭头
        /// </summary>
        public Action OnCloseArrow;
        /// <summary>
        /// 撤销
        /// </summary>
        public Action OnUndo;
        /// <summary>
        /// 重做
        /// </summary>
        public Action OnRedo;
        /// <summary>
        /// 关闭
        /// </summary>
        public Action OnClose;

        /// <summary>
        /// 记事板组件列表
        /// </summary>
        public List<InoteInfo> noteList = new List<InoteInfo>();
        /// <summary>
        /// 当前记事本
        /// </summary>
        public InoteInfo CurrentNotePanel;
        /// <summary>
        /// 笔刷大小
        /// </summary>
        private float[] burshSize = { 0.005f, 0.01f, 0.03f };
        /// <summary>
        /// 笔刷颜色
        /// </summary>
        private Color[] brushColor = { Color.red, Color.blue, Color.black, Color.yellow };
        #endregion
        /// <summary>
        /// 是否开关记事板
        /// </summary>
        private bool mIsNoteSwitch = false;
        #region 对外Api
        /// <summary>
        /// 实例
        /// </summary>
        public static NoteController Instance
        {
            get
            {
                // Both access and release go through MonoSingletonProperty<NoteController> and not
                // through instance fields.
                return MonoSingletonProperty<NoteController>.Instance;
            }
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            MonoSingletonProperty<NoteController>.Dispose();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void OnSingletonInit()
        {
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void OnCreate()
        {
        }

        private void OnDisable()
        {
            // When OnDisable runs, the singleton is released.
            Dispose();
        }

        #region 绘画
        /// <summary>
        /// 颜色
        /// </summary>
        /// <param name="_color"></param>
        public void SetBrushColor(object _color)
        {
            if (OnSetBrushColor != null)
            {
                OnSetBrushColor(_color);
            }
            // The hook runs before this unboxing cast, so an argument that isn't a Color still
            // reaches subscribers and then throws here.
            Debug.Log("调色盘：" + (Color)_color);
        }

        /// <summary>
        /// 大小
        /// </summary>
        /// <param name="_index"></param>
        public void SetBrushSize(int _index)
        {
            // Valid indices are 0 to 2, mapping to 0.005, 0.01 and 0.03. Any other index throws
            // before the hook runs.
            var _size = burshSize[_index];

            if (OnSetBrushSize != null)
            {
                OnSetBrushSize(_size);
            }
            Debug.Log("绘画笔刷" + _size);
        }

        /// <summary>
        /// 开绘画
        /// </summary>
        public void OpenBrush()
        {
            if (OnOpenBrush != null)
            {
                OnOpenBrush();
            }
            Debug.Log("打开绘画");
        }

        /// <summary>
        /// 关绘画
        /// </summary>
        public void CloseBrush()
        {
            if (OnCloseBrush != null)
            {
                OnCloseBrush();
            }
            Debug.Log("关闭绘画");
        }

        /// <summary>
        /// 开橡皮
        /// </summary>
        public void OpenEraser()
        {
            if (OnOpenEraser != null)
            {
                OnOpenEraser();
            }
            Debug.Log("打开橡皮");
        }

        /// <summary>
        /// 关橡皮
        /// </summary>
        public void CloseEraser()
        {
            if (OnCloseEraser != null)
            {
                OnCloseEraser();
            }
            Debug.Log("关闭橡皮");
        }


        /// <summary>
        /// 开箭头
        /// </summary>
        public void OpenArrow()
        {
            if (OnOpenArrow != null)
            {
                OnOpenArrow();
            }
            Debug.Log("箭头");
        }

        /// <summary>
        /// 关箭头
        /// </summary>
        public void CloseArrow()
        {
            if (OnCloseArrow != null)
            {
                OnCloseArrow();
            }
            Debug.Log("箭头");
        }

        /// <summary>
        /// 撤销
        /// </summary>
        public void Undo()
        {
            if (OnUndo != null)
            {
                OnUndo();
            }
            Debug.Log("撤销绘画");
        }

        /// <summary>
        /// 重做
        /// </summary>
        public void Redo()
        {
            if (OnRedo != null)
            {
                OnRedo();
            }
            Debug.Log("重做绘画");
        }
        #endregion


        /// <summary>
        /// 添加记事本
        /// </summary>
        public void CreateNote()
        {
        }
        /// <summary>
        /// 添加记事本
        /// </summary>
        /// <param name="_parent">Parent.</param>
        public void AddNote(Transform _parent, Vector3 _pos)
        {
            // With a note already current, the call only deselects it and creates nothing. A
            // second call then adds a note, if the board is open.
            if (CurrentNotePanel != null)
            {
                CurrentNotePanel = null;
                return;
            }
            // mIsNoteSwitch is set by OpenNote and cleared by CloseNote, Close and Clear.
            if (!mIsNoteSwitch)
            {
                return;
            }
            var _resLoad = SimpleContext.Get<IResLoad>();
            // The added NotePanel goes into noteList, a list of InoteInfo, so NotePanel must
            // implement that interface.
            var notePanel = _resLoad.LoadGameObject("UI/NoteBoardPanel").AddComponent<NotePanel>();
            noteList.Add(notePanel);

            // The parent is set first, then the scale is reset and the anchored position applied.
            // Converting _pos to a Vector2 drops its z.
            notePanel.transform.SetParent(_parent);
            notePanel.transform.localScale = Vector3.one;
            (notePanel.transform as RectTransform).anchoredPosition = _pos;
        }

        /// <summary>
        /// 删除记事
        /// </summary>
        public void RemoveNote(InoteInfo _note)
        {
            // A note that isn't tracked is ignored. A tracked one is dropped from the list, but
            // this method does not dispose or destroy it.
            if (noteList.Contains(_note))
            {
                if (CurrentNotePanel == _note)
                {
                    CurrentNotePanel = null;
                }
                var _temp = noteList.Remove(_note);
            }
        }
        #endregion

        #region 开关记事板

        /// <summary>
        /// 打开记事板
        /// </summary>
        public void OpenNote()
        {
            Debug.Log("打开记事板");
            // Opening the board only enables AddNote; it does not create any panel.
            mIsNoteSwitch = true;
        }
        /// <summary>
        /// 关闭记事板
        /// </summary>
        public void CloseNote()
        {
            Debug.Log("关闭记事板");
            mIsNoteSwitch = false;
        }

        #endregion
        #region 保存
        public void OnSave()
        {
            ImageManager.Instance.Capture(true);
        }
        #endregion

        #region 开关控制
        public void Open()
        {
            // The hook is called directly rather than through OpenBrush, then size index 0 (0.005)
            // and red are applied as defaults.
            if (OnOpenBrush != null)
            {
                OnOpenBrush();
            }
            SetBrushSize(0);
            SetBrushColor(Color.red);
            Debug.Log("打开工具箱");

            // Frozen views are restored by Close through ReShowFreezeUIViews.
            UIManager.Instance.FreezeCurrentShowUIViews();
            //玩家和相机的操作锁定
            ManagerCenter.Dispatch(EventName.LOCKCONTROLLER, "1");
            // Entries are dropped without calling Dispose on them.
            noteList.Clear();
        }       
        public void Close()
        {
            if (OnClose != null)
            {
                OnClose();
            }
            Debug.Log("关闭工具箱");

            //清除画布上的东西
            foreach (var item in noteList)
            {
                // Every note is disposed before the list is emptied.
                item.Dispose();
            }
            noteList.Clear();
            
            // The unlock "0" matches the "1" sent by Open.
            ManagerCenter.Dispatch(EventName.LOCKCONTROLLER, "0");
            noteList.Clear();
            mIsNoteSwitch = false;

            UIManager.Instance.ReShowFreezeUIViews();
        }
        /// <summary>
        /// Runs OnClose, unlocks and switches the board off like Close, but does not dispose notes
        /// or re-show frozen UI.
        /// </summary>
        public void Clear()
        {
            if (OnClose != null)
            {
                OnClose();
            }
            ManagerCenter.Dispatch(EventName.LOCKCONTROLLER, "0");
            noteList.Clear();
            mIsNoteSwitch = false;
        }
        #endregion    
    }
}
