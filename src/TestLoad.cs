/*
 * Test scene flow that registers a resource loader, loads one asset bundle and instantiates every
 * GameObject in it under a new parent, logging how long the instantiation took.
 */
using System.Collections;
using DG.Tweening;
using HighlightingSystem;
using Loxodon.Framework.Contexts;
using Loxodon.Framework.ViewModels;
using SELBETO;
using UnityEngine;
using System.Diagnostics;
using UnityEngine.UI;

/// <summary>
/// 测试场景流程类
/// </summary>
public class TestLoad : MonoBehaviour {

    private const string BUNDLE_PATH = "Bundles/";

    private IResLoad resLoad;

    void Awake()
    {
        // Registration must come before the Get below and before the Load coroutine, which reads
        // resLoad.
        SimpleContext.Regist<IResLoad>(MonoSingleton<LoxodonResManager>.Instance);
        resLoad = SimpleContext.Get<IResLoad>();
    }


    IEnumerator Start()
    {
        yield return StartCoroutine(Load("300006_0000000000_———pro", "300006_0000000000_———pro"));
    }

    void Update()
    {

    }

    private IEnumerator Load(string _modelPath,string _path)
    {
        this.resLoad.LoadResource(_modelPath);
        yield return new WaitForSeconds(0);
        // The bundle name is lowercased both for loading and for the asset lookup, so both calls
        // use the same key.
        yield return this.resLoad.LoadAssetBundle(_path.ToLower(), (o) => UnityEngine.Debug.Log(o));
        var m_ObjectList = resLoad.GetAllAssetObjects<GameObject>(_path.ToLower());
        UnityEngine.Debug.Log(m_ObjectList);
        var parent = new GameObject("666666");
        // The logged elapsed real time covers only the instantiation loop.
        float time = Time.realtimeSinceStartup;
        foreach (var item in m_ObjectList)
        {
            GameObject obj = Instantiate(item);
            obj.transform.parent = parent.transform;

        }
        UnityEngine.Debug.Log(Time.realtimeSinceStartup - time);
    }
}
