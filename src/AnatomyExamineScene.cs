/*
 * Lists the examinable models for the logged-in author and passes the chosen one on. OpenScene
 * loads the "Zip" and "prefab" bundles and shows the load mask. It then downloads the author's
 * resource table once and builds a cached ModelListPanel from it. A panel button press stores the
 * model id in the shared AnatomyViewModel and requests AnatomyScene.
 */
using Loxodon.Framework.Commands;
using SELBETO;
using SELBETO.Anatomy;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[CustomSceneClass("AnatomyExamineScene", typeof(AnatomyExamineScene))]
public class AnatomyExamineScene : PSceneBase
{
    protected string[] assetBundles;
    protected AnatomyViewModel anatomyViewModel;

    SystemToolBar systemToolBar;

    ModelListPanel modelListPanel;

    public AnatomyExamineScene()
    {
        assetBundles = new string[] {
            "Zip" , "prefab"
        };
        anatomyViewModel = ViewModelBinder.Add<AnatomyViewModel>();
    }

    public override void InitScene()
    {
        Debug.Log("AnatomyExamineScene");

    }

    public override IEnumerator OpenScene()
    {
        this.ActiveProgressBar(false);

        yield return LoadBundles(assetBundles);

        this.ActiveProgressBar(false);

        ManagerCenter.Dispatch(AreaCode.View, (byte)ViewOrder.ShowView, "LoadMask");

        // Path.Combine can insert a backslash on Windows, so a trailing slash is added and
        // backslashes are turned into forward slashes; "root" and "A1" become "root/A1/".
        string path = Path.Combine(anatomyViewModel.RootPath, anatomyViewModel.AuthorID);
        path += "/";
        path = path.Replace(@"\", "/");
        Debug.Log(path);

        if (modelListPanel == null)
        {
            // The same table name is used to load the table and then to read it back with
            // GetTable.
            yield return DataManager.Instance.LoadAsynData<ExamineResInfoList>(path, ModelResInfoList.TABLENAME);

            ExamineResInfoList examineResInfoList = DataManager.Instance.GetTable<ExamineResInfoList>(ModelResInfoList.TABLENAME);
            modelListPanel = new ModelListPanel(examineResInfoList);
        }


        // The handler is added on every open and removed in UnloadScene, so a reopened scene that
        // reuses the cached panel keeps only one handler.
        modelListPanel.ButtonAction += SetButtonEvent;
        modelListPanel.Show();

        Debug.Log("AnatomyExamineScene");
    }

    public override void UnloadScene()
    {
        Debug.Log("AnatomyUnloadExamineScene");

        // This relies on OpenScene having created the panel first.
        modelListPanel.ButtonAction -= SetButtonEvent;
        modelListPanel.Hide();
    }

    private void SetButtonEvent(string _id)
    {
        // The id is stored before the scene change is dispatched.
        anatomyViewModel.ModelID = _id;

        ManagerCenter.Dispatch(AreaCode.Scene, "OnSceneChange", "AnatomyScene");

    }
}
