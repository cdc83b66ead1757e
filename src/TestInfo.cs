/*
 * Builds a sample user record with one asset, sample exam entries and an asset-statistics object.
 * It serializes each of these to JSON with JsonUtil.ToJson and writes the JSON to the Unity
 * console on start.
 */
using SELBETO;
using System.Collections.Generic;
using UnityEngine;

public class TestInfo : MonoBehaviour
{
    UserBehaviouriInfo userBehaviouriInfo;
    AssetBaseInfo assetBaseInfo;


    void Start()
    {
        userBehaviouriInfo = new UserBehaviouriInfo();
        userBehaviouriInfo.userName = "10000000000";
        userBehaviouriInfo.teacherName = "示例教师";
        userBehaviouriInfo.calssID = "魔术实验";


        // Fills the asset's summary values: time, counts, ratio, scores and commit time. The loop
        // below then adds its exam entries.
        assetBaseInfo = new AssetBaseInfo();
        assetBaseInfo.assetName = "RFID阅读器";
        assetBaseInfo.assetSubject = "RFID教学实操";
        assetBaseInfo.time = 0.0006f;
        assetBaseInfo.examCount = 30;
        assetBaseInfo.errorCount = 0;
        assetBaseInfo.errorRatio = 0;
        assetBaseInfo.totalScore = 100;
        assetBaseInfo.score = 100;
        assetBaseInfo.commitTime = 44;
        
        assetBaseInfo.testExaminationInfo = new List<SELBETO.TestExaminationInfo>();
        // With a step of 3, the loop adds seven entries, with IDs 0, 3, 6, 9, 12, 15 and 18.
        for (int i = 0; i < 20; i+=3)
        {
            SELBETO.TestExaminationInfo testExaminationInfo = new SELBETO.TestExaminationInfo();
            testExaminationInfo.ID = i;
            testExaminationInfo.examinationName = "RFID模块检验硬件接线，阅读器组件IDx"+i;
            // Only the entry with ID 0 gets an error value of 0. The other six entries get an
            // error value of 1.
            int error = (i == 0 ? 0 : 1);
            testExaminationInfo.error = error;
            testExaminationInfo.totalScore = 2;
            testExaminationInfo.examDescription = "检测RFID模块硬件接线，停留底座区域，IDz" + i;
            testExaminationInfo.correctDescription = "连接RFID阅读器到底座，IDz" + i;
            testExaminationInfo.errorDescription = "IDz" + i+"出现的错误";
            assetBaseInfo.testExaminationInfo.Add(testExaminationInfo);
        }

        // The asset is attached before serializing, so the logged JSON includes it and its entry
        // list nested in the user record.
        userBehaviouriInfo.assetBaseInfo = assetBaseInfo;

        Debug.Log(JsonUtil.ToJson<SELBETO.UserBehaviouriInfo>(userBehaviouriInfo));


        // This second object is serialized and logged on its own, separately from the user record.
        AssetStatistics assetStatistics = new AssetStatistics() { name= "RFID阅读器", assetType="电子教具", totalTime=15};
        string str=JsonUtil.ToJson<SELBETO.AssetStatistics>(assetStatistics);
        Debug.Log(str);
    }

    void Update()
    {
    }
}
