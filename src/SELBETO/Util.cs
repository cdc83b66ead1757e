/*
 * Static helpers shared across the app: angle clamping, random integers, memory release, recursive
 * child lookup and component handling, and layer propagation. It also covers window resolution
 * switching, time-based IDs, and conversions between colours, hex strings, vectors and text.
 * FindChildTrans is the search that GetChildComponent and AddChildComponent use, and
 * AddChildToParent relies on SetLayer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace SELBETO
{
    public static class Util
    {
        /// <summary>
        /// limits an angle between two values
        /// </summary>
        /// <param name="angle">角度</param>
        /// <param name="min">Minimum.最小的</param>
        /// <param name="max">Max.最大</param>
        public static float ClampAngle(float angle, float min, float max)
        {
            // Wraps only once: -30 becomes 330 and 400 becomes 40, but -400 stays -40. The result
            // is then clamped, so -30 with a range of 0 to 80 gives 80.
            if (angle < 0)
            {
                angle += 360.0f;
            }
            if (angle > 360)
            {
                angle -= 360.0f;
            }
            return Mathf.Clamp(angle, min, max);
        }
        /// <summary>
        /// 获取一个随机数字
        /// </summary>
        public static int GetRandomInt(int num1, int num2)
        {
            // Unity's int Random.Range leaves out its upper bound, so both (5, 2) and (2, 5)
            // return 2, 3 or 4.
            if (num1 > num2)
            {
                return UnityEngine.Random.Range(num2, num1);
            }
            else
            {
                return UnityEngine.Random.Range(num1, num2);
            }
        }

        /// <summary>
        /// 清除内存
        /// </summary>
        static public void ClearMemory()
        {
            // UnloadUnusedAssets returns an asynchronous operation that is not waited on here, so
            // unloading may finish after this method returns.
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// Finds the child.查找子对象
        /// </summary>
        /// <returns>The child.</returns>
        /// <param name="childName">Child name.</param>
        public static Transform FindChildTrans(this GameObject parent, string childName)
        {
            // Transform.Find checks direct children or a slash path. If that fails, the search
            // recurses depth-first through each child in order and returns the first match, or
            // null.
            Transform searchObj = parent.transform.Find(childName);
            if (searchObj == null)
            {
                var trans = parent.transform.GetEnumerator();

                while (trans.MoveNext())
                {
                    searchObj = FindChildTrans(((Transform)trans.Current).gameObject, childName);
                    if (searchObj != null)
                    {
                        return searchObj;
                    }
                }
            }
            return searchObj;
        }

        /// <summary>
        /// 获取所有子对象的组件 并且不包含父对象的组件
        /// </summary>
        public static List<T> GetChildComponentsNoParent<T>(GameObject _parent) where T : Component
        {
            List<T> components = new List<T>();
            T[] temp = _parent.GetComponentsInChildren<T>();
            T tempParent = _parent.GetComponent<T>();

            // Keeps only components whose object is a direct child of _parent and skips the
            // parent's own. GetComponentsInChildren leaves out inactive objects by default, so
            // inactive children are not returned.
            for (int i = 0; i < temp.Length; i += 1)
            {
                if (tempParent != temp[i])
                {
                    if (temp[i].transform.parent.gameObject == _parent)
                    {
                        components.Add(temp[i]);
                    }
                }
            }

            return components;
        }

        /// <summary>
        /// 获取子对象组件
        /// </summary>
        public static T GetChildComponent<T>(GameObject parent, string childName) where T : Component
        {
            Transform trans = FindChildTrans(parent, childName);
            if (trans != null)
            {
                return trans.gameObject.GetComponent<T>();
            }
            return null;
        }

        /// <summary>
        /// 添加子对象组件
        /// </summary>
        public static T AddChildComponent<T>(GameObject parent, string childName) where T : Component
        {
            Transform trans = Util.FindChildTrans(parent, childName);
            if (trans != null)
            {
                // Existing components of type T are removed with DestroyImmediate because Destroy
                // waits until the end of the frame. With Destroy, the old instance would still be
                // present when AddComponent runs.
                T[] comps = trans.GetComponents<T>();
                for (int i = 0; i < comps.Length; i += 1)
                {
                    if (comps[i] != null)
                    {
                        GameObject.DestroyImmediate(comps[i]);
                    }
                }
                return trans.gameObject.AddComponent<T>();
            }
            return null;
        }

        /// <summary>
        /// 添加子对象到父对象
        /// </summary>
        public static void AddChildToParent(Transform parent, Transform child)
        {
            // The child ends up at the parent's origin with no rotation and unit scale, and its
            // whole subtree takes the parent's layer.
            child.SetParent(parent);
            child.localPosition = Vector3.zero;
            child.localEulerAngles = Vector3.zero;
            child.localScale = new Vector3(1, 1, 1);

            SetLayer(child, parent.gameObject.layer);
        }

        /// <summary>
        /// 设置层级
        /// </summary>
        public static void SetLayer(Transform trans, int layer)
        {
            trans.gameObject.layer = layer;

            int childCount = trans.childCount;
            for (int i = 0; i < childCount; i += 1)
            {
                Transform child = trans.GetChild(i);
                child.gameObject.layer = layer;
                SetLayer(child, layer);
            }
        }

        /// <summary>
        /// 全屏化-至屏幕支持的最高2倍宽比
        /// </summary>
        public static void FullScreen(bool _flag)
        {
            int len = Screen.resolutions.Length;
            // This is integer division on the first listed resolution; for example, 1024x768 gives
            // 1.
            int maxRatio = Screen.resolutions[0].width / Screen.resolutions[0].height;
            if (_flag == true)
            {  //全屏设置为最好，不需要考虑任何宽比问题
                // The third argument evaluates to false, so this requests a windowed mode at the
                // desktop size. Full screen is switched on afterwards through Screen.fullScreen.
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, 0 == 1 ? true : false);
            }
            else
            {
                int resultIdx = 0;
                int ratioCount = maxRatio;
                int currentWith = 0;
                // Scans from the last entry down to index 1 and counts only resolutions smaller
                // than the desktop in both dimensions. With maxRatio 1, the first such entry drops
                // ratioCount to 0 and is stored, and the next one breaks out. The highest-index
                // smaller entry therefore wins. If none qualifies, index 0 is used.
                for (int i = len - 1; i > 0; i--)
                {   //取当前屏幕能支持的最大尺寸--宽比不能大于最大宽比        
                    if (Screen.resolutions[i].width < Screen.currentResolution.width
                         && Screen.resolutions[i].height < Screen.currentResolution.height)
                    {
                        if (currentWith != Screen.resolutions[i].width)
                        {
                            currentWith = Screen.resolutions[i].width;
                            ratioCount -= 1;
                        }
                        if (ratioCount <= 0 && resultIdx != 0)
                        {
                            break;
                        }
                        resultIdx = i;
                    }
                }
                // Height is forced to 16:9 from the width in integer steps: 1600 gives 100 * 9 =
                // 900, and 1366 gives 85 * 9 = 765.
                int height = (Screen.resolutions[resultIdx].width / 16) * 9;
                Screen.SetResolution(Screen.resolutions[resultIdx].width, height, 0 == 1 ? true : false);
            }
            Screen.fullScreen = _flag;
        }

        /// <summary>
        /// 通过时间戳创建ID
        /// </summary>
        public static string CreateIDByTime()
        {
            // Builds a string of digits from local time, from the year down to ten-thousandths of
            // a second, once the separators are removed.
            System.DateTime timeStamp = System.DateTime.Now;
            string timeStr = timeStamp.ToString("yyyy-MM-dd HH:mm:ss:ffff");
            timeStr = timeStr.Replace("-", "");
            timeStr = timeStr.Replace(":", "");
            timeStr = timeStr.Replace(" ", "");
            timeStr = timeStr.Replace("/", "");
            return timeStr;
        }

        #region 类型转换
        /// <summary>
        /// 颜色类型 转换为 16进制字符串
        /// </summary>
        public static string ColorToHex(Color color)
        {
            // Channels are scaled to 0 to 255 and written as RRGGBBAA in uppercase hex. Color(1,
            // 0.5, 0, 1) gives FF8000FF, since 127.5 rounds to 128.
            int r = Mathf.RoundToInt(color.r * 255);
            int g = Mathf.RoundToInt(color.g * 255);
            int b = Mathf.RoundToInt(color.b * 255);
            int a = Mathf.RoundToInt(color.a * 255);

            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
        }

        /// <summary>
        /// 16进制字符串 转换为 颜色类型
        /// </summary>
        public static Color HexToColor(string hex)
        {
            // Expects at least eight hex digits in RRGGBBAA order with no leading #. FF8000FF
            // gives (1, 0.502, 0, 1), and a shorter string throws from Substring.
            byte br = System.Convert.ToByte(hex.Substring(0, 2), 16);
            byte bg = System.Convert.ToByte(hex.Substring(2, 2), 16);
            byte bb = System.Convert.ToByte(hex.Substring(4, 2), 16);
            byte ba = System.Convert.ToByte(hex.Substring(6, 2), 16);
            float r = br / 255f;
            float g = bg / 255f;
            float b = bb / 255f;
            float a = ba / 255f;

            return new Color(r, g, b, a);
        }

        public static Color RGBToColor(int _r, int _g, int _b, int _a = 255)
        {
            // Maps channel values from 0 to 255 into Unity's 0 to 1 range; alpha defaults to fully
            // opaque.
            float r = _r / 255f;
            float g = _g / 255f;
            float b = _b / 255f;
            float a = _a / 255f;

            return new Color(r, g, b, a);
        }

        public static Vector3 StringToVector3(string _posStr)
        {
            // Accepts both "(x,y,z)" as produced by Vector3.ToString and a bare "x,y,z".
            // float.Parse uses the invariant culture, so the decimal separator is always '.'.
            _posStr = _posStr.Replace("(", "").Replace(")", "");
            // Fewer than three parts throws when indexing, and anything after the third part is
            // ignored.
            var posStrs = _posStr.Split(char.Parse(","));

            Vector3 vec3 = Vector3.zero;
            vec3.x = float.Parse(posStrs[0], CultureInfo.InvariantCulture);
            vec3.y = float.Parse(posStrs[1], CultureInfo.InvariantCulture);
            vec3.z = float.Parse(posStrs[2], CultureInfo.InvariantCulture);

            return vec3;
        }

        public static string Vector3ToString(Vector3 _vec)
        {
            var posStrs = new PString();
            // Uses four decimals, invariant formatting and no parentheses, so (1, 2.5, -3) becomes
            // 1.0000,2.5000,-3.0000, which StringToVector3 reads back.
            posStrs.Add(_vec.x.ToString("f4", CultureInfo.InvariantCulture)).Add(",");
            posStrs.Add(_vec.y.ToString("f4", CultureInfo.InvariantCulture)).Add(",");
            posStrs.Add(_vec.z.ToString("f4", CultureInfo.InvariantCulture));
            return posStrs.Value;
        }
        #endregion

    }
}
