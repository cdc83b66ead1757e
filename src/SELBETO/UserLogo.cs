/*
 * Fills the TextMesh on this object with a repeated watermark built from the logo text and the
 * user name. Awake caches the component in a static field so SetTextMesh can be called without a
 * reference, and the text is rebuilt only when the name changes.
 */
using UnityEngine;

namespace SELBETO
{
    public class UserLogo : MonoBehaviour
    {
        private static TextMesh textM;
        private const string LogoName = "示例多媒体科技有限公司";
        private const string RetractChar = "　　　";
        private static string lastUserName;

        private void Awake()
        {
           textM = GetComponent<TextMesh>();
           lastUserName = null;
        }

        public static void SetTextMesh(string userName)
        {
            if (textM == null || lastUserName == userName)
                return;

            lastUserName = userName;

            string tempStr = null;

            //logo 内容文本
            string Logocontent = LogoName + RetractChar;
            //使用者信息
            string msg = (userName +  RetractChar);
            //组合Logocontent信息
            string msgTemp = null;
            // i steps by 3 up to three times the length, so the loop runs once per character: a
            // 14-character Logocontent is repeated 14 times on one row.
            for (int i = 0; i < Logocontent.Length * 3; i+=3)
            {
                msgTemp += Logocontent;
            }
            msgTemp += "\n\n";
            //组合msg信息
            string contentTemp = null;
            for (int i = 0; i < Logocontent.Length * 3; i += 3)
            {
                contentTemp += msg;
            }
            contentTemp += userName;

            //组合最终文本内容
            for (int i = 0; i < 11*14; i ++)
            {
                if (i % 2 == 0)
                {
                    tempStr += msgTemp;
                }
                else
                {
                    tempStr += contentTemp;
                }

                tempStr += "\n\n";

            }
            textM.text = tempStr;
        }
    }
}
