/*
 * Undoable command that makes a set of anatomy model views transparent and, on undo, clears their
 * highlight and makes them opaque again. Each constructor copies the given views into the
 * command's own list, so later edits to the caller's list have no effect here. Optional callbacks
 * run after the views change and receive that internal list.
 */
namespace SELBETO.Anatomy
{
    using System;

    /// <summary>
    /// 透明命令
    /// </summary>
    public class CmdTransparent : IBaseCommand
    {
        /// <summary>
        /// 模型
        /// </summary>
        private SimpleList<IAnatomyModelView> modeList = new SimpleList<IAnatomyModelView>();

        public CmdTransparent(IAnatomyModelView _modelView)
        {
            modeList.Add(_modelView);
        }

        public CmdTransparent(SimpleList<IAnatomyModelView> _modelViewList)
        {
            for (int i = 0; i < _modelViewList.Count; i++)
            {
                modeList.Add(_modelViewList[i]);
            }
        }

        private Action<SimpleList<IAnatomyModelView>> excuteAction;
        private Action<SimpleList<IAnatomyModelView>> undoAction;

        public CmdTransparent(SimpleList<IAnatomyModelView> _modelViewList, Action<SimpleList<IAnatomyModelView>> _excuteAction, Action<SimpleList<IAnatomyModelView>> _undoAction)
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
                modeList[i].SetTransparent();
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
                // Highlight is removed before restoring opacity, so views come back unhighlighted
                // rather than in whatever highlight they had while transparent.
                modeList[i].SetNoHighlight();
                modeList[i].SetOpaque();
            }
            if (undoAction != null)
            {
                undoAction(modeList);
            }
        }
    }
}
