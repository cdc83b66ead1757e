/*
 * Records how a model sits on an AR image target and stores the target picture beside it.
 * SaveARConfigInfo turns the names and the model's local transform into a JSON file, config.json,
 * in the model folder and remembers the image path. SaveTexture writes the picture to that
 * remembered path, so SaveARConfigInfo must run first.
 */
using System.IO;
using System.Text;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// AR图片数据类，排除人体类
    /// </summary>
    public class ARTargetImageInfoMgr
    {
        private string imgPath;

        public ARTargetImageInfoMgr() {}
        public void SaveARConfigInfo(string modlePath, string imageName, string modleName,string modelCN, Transform model)
        {
            //  需要赋值属性：
            //   读取模型信息
            ARCardInfo cardInfo = new ARCardInfo();
            // Keeps the text before the first dot: "heart.v2.jpg" gives "heart", and a name
            // without a dot is kept whole.
            cardInfo.imageName = imageName.Split('.')[0];
            // This is a relative path made of the folder name and the file name. The picture
            // itself is written under modlePath, as imgPath below shows.
            cardInfo.imagePath = modleName + "/" + imageName;
            cardInfo.modelPath = modlePath;
            cardInfo.modelName = modelCN;
            cardInfo.imageType = 1;

            ARTransfrom transfrom = new ARTransfrom();
            // Only x is stored, which fits uniform scales such as the ones SetScale in
            // ARTargetModelMgr applies.
            transfrom.scale = model.localScale.x;

            ARVector3 localPosition = new ARVector3();
            localPosition.x = model.localPosition.x;
            localPosition.y = model.localPosition.y;
            localPosition.z = model.localPosition.z;

            ARVector3 localEulerAngles = new ARVector3();
            localEulerAngles.x = model.localEulerAngles.x;
            localEulerAngles.y = model.localEulerAngles.y;
            localEulerAngles.z = model.localEulerAngles.z;

            transfrom.localPosition = localPosition;
            transfrom.localEulerAngles = localEulerAngles;
            cardInfo.transform = transfrom;

            var postionStr = UnityEngine.JsonUtility.ToJson(cardInfo);

            // Overwrites any existing config; UTF-8 without a BOM keeps non-ASCII text such as modelCN.
            File.WriteAllText(modlePath + "/config.json", postionStr, new UTF8Encoding(false));

            imgPath = modlePath + "/" + imageName;
        }

        public void SaveTexture(UnityEngine.Texture2D texture)
        {
            // An existing image is never overwritten; in that case the call only logs an error.
            if (!File.Exists(imgPath))
            {
                var bytes_ = texture.EncodeToJPG();
                File.WriteAllBytes(imgPath, bytes_);
            }
            else
            {
                UnityEngine.Debug.LogErrorFormat("[上传目标图创建失败，图片已存在] PATH:{0}", imgPath);
            }
        }
    }
}
