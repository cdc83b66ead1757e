/*
 * Scene class registered under the name "ARConfigScene". Its opening coroutine shows a progress
 * bar and waits for its asset bundles to load. It then dispatches the title and model-rotate
 * commands with a decoded resource value, hides the bar, shows the UI and notifies the anatomy
 * manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SELBETO;
using SELBETO.Anatomy;

[CustomSceneClass("ARConfigScene", typeof(ARConfigScene))]
public class ARConfigScene : AnatomyScene
{
    public ARConfigScene()
    {

    }

    public override IEnumerator OpenScene()
    {
        ActiveProgressBar(true);

        yield return LoadBundles(assetBundles);

        ManagerCenter.Dispatch(ModelCommand.SHOW_TITLE, ResCoder.Decode(ResData.Scene_ARConfig_ARConfigScene), true);
        ManagerCenter.Dispatch(ModelCommand.MODEL_ROTATE, ResCoder.Decode(ResData.Scene_ARConfig_ARConfigScene));

        ActiveProgressBar(false);

        ShowUI();

        MonoSingleton<AnatomyManager>.Instance.OnInitialized();
    }
}
