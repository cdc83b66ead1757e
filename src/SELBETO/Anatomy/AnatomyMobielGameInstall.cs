/*
 * Extends the base install step for mobile: after the base resource setup it registers the mobile
 * message sender, adds a ReceiveMsg component to this GameObject if absent, and sets the Android
 * status bar.
 */
using UnityEngine;

namespace SELBETO.Anatomy
{
    public class AnatomyMobielGameInstall : AnatomyGameInstall
    {
        int senceNum = 0;
        protected override void InstallResLoad()
        {
            base.InstallResLoad();
            SimpleContext.Regist<ISendMsgMobile>(new UnityMobileMsgControll());
            AddReceiveMobileMsg();
            SendMobileMsg.SetAndroidStatusBar(0);
        }


        private void AddReceiveMobileMsg()
        {
            if (GetComponent<ReceiveMsg>() == null)
            {
                gameObject.AddComponent<ReceiveMsg>();
            }
        }
    }
}
