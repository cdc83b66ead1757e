/*
 * Keeps the anatomy view model's CmdStackCount equal to the command list length by rewriting it
 * after each base Excute and Undo call.
 */
using SELBETO.AppData;
using UnityEngine.Events;

namespace SELBETO.Anatomy
{
	public class AnatomyCommandMgr : CommandManager
	{
		protected AnatomyViewModel AnatomyViewModel;

		public AnatomyCommandMgr(int _count) : base(_count)
		{
			this.StackCount = _count;
			this.AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
		}

		public override void Excute(IBaseCommand _cmd)
		{
			base.Excute(_cmd);
			AnatomyViewModel.CmdStackCount.Value = this.commandList.Count;
		}

		public override void Undo()
		{
			base.Undo();
			AnatomyViewModel.CmdStackCount.Value = commandList.Count;
		}

	}
}
