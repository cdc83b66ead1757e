/*
 * Reads three comma-separated values from path.txt in StreamingAssets to build an AppStart, joins
 * command-line arguments into modelFoldName, then after five seconds asks AppStart whether that
 * app runs and shows the outcome in the UI text. A failure at either loading stage is written to
 * the text field and ends the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELBETO.APP;
using UnityEngine.UI;

public class TestScript : MonoBehaviour
{
    private AppStart appStart;
    public Text text;
    public static string modelFoldName;

    private void Awake()
    {
        // Turns off Unity logging, so the Debug.Log calls in this class print nothing.
        Debug.unityLogger.logEnabled = false;
    }
    IEnumerator Start()
    {
        WWW www = new WWW(Application.streamingAssetsPath + "/path.txt");
        yield return www;

        if (www.error != null)
        {
            text.text = "path.txt load failed! : " + www.error;
            yield break;
        }

        string[] args = www.text.Split(','); ;

        // Fewer than three comma-separated fields throws an index exception, which is caught below
        // and shown in the text.
        try
        {
            Debug.Log("path.txt : ");
            Debug.Log(args[0]);
            Debug.Log(args[1]);
            Debug.Log(args[2]);

            appStart = new AppStart(args[0], args[1], args[2]);//create
        }
        catch (System.Exception ex)
        {
            text.text = "path.txt Paring failed! : " + ex.Message;
            yield break;
        }

        // Takes arguments at odd indexes up to the second last, each followed by a comma, then
        // appends the last one; for exe a b c d this gives a,c,d.
        var commandArgs = System.Environment.GetCommandLineArgs();


        // look for command-line arguments
        for (int i = 1; i < commandArgs.Length - 1; i += 2)
        {
            string param = commandArgs[i] + ",";
            modelFoldName += param;
        }

        modelFoldName += commandArgs[commandArgs.Length - 1];
        text.text = modelFoldName.Replace(",", "");
        Debug.Log(modelFoldName);

        Invoke("Check", 5);
    }
    private void Check()
    {
        ProjectInfo projectInfo = null;
        if (appStart.IsRunApp(modelFoldName.Trim(), out projectInfo))
        {
            if (projectInfo != null)
            {
                text.text = "应用程序启动 ：" + "应用程序名称:" + projectInfo.appName + "," + "模型名称:" + projectInfo.modelName + "," + "用户名称:" + projectInfo.userName + "," + "教师ID:" + projectInfo.teacherUserName + "," + "班级ID:" + projectInfo.calss;
            }
            else
            {
                text.text = "应用程序启动 ：" + "但无文件";
            }
            
        }
        else
        {
            text.text = "应用程序未启动";
        }

        Debug.Log("Screenshot Finished!");

    }
}
