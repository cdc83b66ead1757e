// Stand-in for InterfaceAnimManager (the global-namespace manager of a UI appear/disappear
// animation package). No animation is played: the appear or disappear callback runs at once.
using System;
using UnityEngine;

public class InterfaceAnimManager : MonoBehaviour
{
    public void UpdateAnimClips()
    {
    }

    public void startAppear(bool force = false, Action callback = null)
    {
        if (callback != null)
            callback();
    }

    public void startDisappear(bool force = false, Action callback = null)
    {
        if (callback != null)
            callback();
    }
}
