/*
 * Adds a logon model and a UnityMobileMsgControll message sender to the base installer's resource
 * registrations.
 */
using UnityEngine;
using SELBETO;

public class AnatomyPCGameInstall : AnatomyGameInstall
{
    protected override void InstallResLoad()
    {
        base.InstallResLoad();
        SimpleContext.Regist<ILongonModel>(new LogonModel());
        SimpleContext.Regist<ISendMsgMobile>(new UnityMobileMsgControll());
    }

}
