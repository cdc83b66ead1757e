/*
 * Undoable command that hides a set of anatomy model views and, on undo, clears their highlight
 * and shows them again. Each constructor copies the given views into the command's own list, so
 * later changes to the caller's list do not change which views it touches. The optional callbacks
 * run after the views are updated and receive that internal list.
 */
namespace SELBETO.Anatomy
{
    using System;

    /// <summary>
    /// 隐藏模型命令
    /// </summary>
    public class CmdHideModel : IBaseCommand
    {
        /// <summary>
        /// 模型
        /// </summary>
        private SimpleList<IAnatomyModelView> modeList = new SimpleList<IAnatomyModelView>();


        public CmdHideModel(IAnatomyModelView _modelView)
        {
            modeList.Add(_modelView);
        }

        public CmdHideModel(SimpleList<IAnatomyModelView> _modelViewList)
        {
            for (int i = 0; i < _modelViewList.Count; i++)
            {
                modeList.Add(_modelViewList[i]);
            }
        }

        private Action<SimpleList<IAnatomyModelView>> excuteAction;
        private Action<SimpleList<IAnatomyModelView>> undoAction;

        public CmdHideModel(SimpleList<IAnatomyModelView> _modelViewList, Action<SimpleList<IAnatomyModelView>> _excuteAction, Action<SimpleList<IAnatomyModelView>> _undoAction)
        {
            for (int i = 0; i < _modelViewList.Count; i++)
            {
                modeList.Add(_modelViewList[i]);
            }
            this.excuteAction = _excuteAction;
            this.undoAction = _undoAction;
        }

        public void Excute()
        {
            for (int i = 0; i < modeList.Count; i++)
            {
                modeList[i].Hide();
            }
            if (excuteAction != null)
            {
                excuteAction(modeList);
            }
        }

        public void Undo()
        {
            for (int i = 0; i < modeList.Count; i++)
            {
                // Highlight is cleared before showing, so restored views come back unhighlighted
                // whatever state they were in before hiding.
                modeList[i].SetNoHighlight();
                modeList[i].Show();
            }
            if (undoAction != null)
            {
                undoAction(modeList);
            }
        }
    }
}
