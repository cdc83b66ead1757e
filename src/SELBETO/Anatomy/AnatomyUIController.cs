/*
 * Turns UI actions into effects elsewhere. Most methods broadcast an AnatomyMessageType name
 * through IMessenger, some with a bool argument, for whatever receivers subscribe under that name.
 * Panel actions dispatch ANATOMY_MODEL_ADD with a panel name through ManagerCenter. Mark and hot
 * points go to IMarkPointCtrl. The remaining calls go directly to UIManager, ImageManager,
 * AnatomyManager or the view model.
 */
using SELBETO.Anatomy;
using System;
using UnityEngine;
using SELBETO.Data;
namespace SELBETO.Anatomy
{
    public class AnatomyUIController
    {
        IMarkPointCtrl markPointCtrl;
        IMessenger messenger;
        protected AnatomyViewModel anatomyViewModel;

        public AnatomyUIController()
        {
            messenger =SimpleContext.Get<IMessenger>();
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            markPointCtrl = SimpleContext.Get<IMarkPointCtrl>();
        }
        public void HideSelected()//操作模型左侧按钮
        {
            // The message key is the enum name as a string, so a receiver must subscribe with the
            // same ToString text.
            messenger.Broadcast(AnatomyMessageType.HideSelected.ToString());
        }
        public void HideOther()
        {
            messenger.Broadcast(AnatomyMessageType.HideOther.ToString());
        }
        public void TransparentSelected()
        {
            messenger.Broadcast(AnatomyMessageType.TransparentSelected.ToString());
        }
        public void TransparentOther()
        {
            messenger.Broadcast(AnatomyMessageType.TransparentOther.ToString());
        }
        public void SelectOther()
        {
            messenger.Broadcast(AnatomyMessageType.SelectOther.ToString());
        }

        public void Undo()//操作模型右侧按钮
        {
            messenger.Broadcast(AnatomyMessageType.Undo.ToString());
        }
        public void OnForcus()
        {
            messenger.Broadcast(AnatomyMessageType.Forcus.ToString());
        }
        public void OnResetModel()
        {
            messenger.Broadcast(AnatomyMessageType.ResetPosition.ToString());
        }
        public void OnHideModel(bool _flag)
        {
            // This method and the two below it pass the toggle state as the message argument, so
            // receivers can tell on from off.
            messenger.Broadcast(AnatomyMessageType.HideAll.ToString(), _flag);
        }
        public void OnDragMove(bool _flag)
        {
            messenger.Broadcast(AnatomyMessageType.DragMove.ToString(), _flag);
        }
        public void OnSelectState(bool _isMulti)
        {
            messenger.Broadcast(AnatomyMessageType.Multiple.ToString(), _isMulti);
        }

        public void OnScreenShot(Action shotCallBack = null)
        {
            // shotCallBack runs inside the capture callback, after ImageShowWinow has been shown
            // with the captured result.
            MonoSingleton<ImageManager>.Instance.Capture(true, p =>
            {
                MonoSingleton<UIManager>.Instance.ShowUIView<ImageShowWinow>(p);
                if (shotCallBack != null) shotCallBack();
            });
        }
        public void OnNote()
        {
            ManagerCenter.Dispatch(AreaCode.Anatomy, DataField.ANATOMY_MODEL_ADD, "NotePanel");
        }

        public void OnSetUp()
        {
            ManagerCenter.Dispatch(AreaCode.Anatomy, DataField.ANATOMY_MODEL_ADD, "SetupPanel");
        }
        public void OnHelp()
        {
            // Help is dispatched to CenterArea, while the note and setup panels go to the Anatomy
            // area.
            ManagerCenter.Dispatch(AreaCode.CenterArea, DataField.ANATOMY_MODEL_ADD, "HelpPanel");
        }

        public void OnHideUI(bool _flag)
        {
            if (_flag)
            {
                // true freezes the views currently shown; false re-shows the ones that were
                // frozen.
                MonoSingleton<UIManager>.Instance.FreezeCurrentShowUIViews();
            }
            else
            {
                MonoSingleton<UIManager>.Instance.ReShowFreezeUIViews();
            }

        }
        public void OnMarkPoint(bool _flag)
        {
            if (_flag)
            {
              markPointCtrl.ShowByType(MarkPointType.MarkPoint.ToString());
            }
            else
            {
                // The off branch calls Hide with no type, the same call that OnHotPoint makes when
                // it is turned off.
                markPointCtrl.Hide();
            }

        }
        public void OnHotPoint(bool _flag)
        {
            if (_flag)
            {
                markPointCtrl.ShowByType(MarkPointType.HotPoint.ToString());
            }
            else
            {
                  markPointCtrl.Hide();

            }
        }

        public void OnApplicationQuit()
        {
            // AppQuit is invoked only when a handler is attached. The log line runs either way.
            if (anatomyViewModel.AppQuit != null) { anatomyViewModel.AppQuit(); }

            Debug.Log("HomePage.Quit");
        }
        public void OnBackModel()
        {
            MonoSingleton<AnatomyManager>.Instance.BackOff();
        }

        public void OnVisibleInfoPanle(bool _flag)
        {
            // Writes the shared InfoPanelVisible value, so its bound listeners react to the
            // change.
            anatomyViewModel.InfoPanelVisible.Value = _flag;
        }
    }
}
