/*
 * Loads image files from disk into Texture2D or Sprite objects, using bytes from
 * FileUtil.ReadFileWithByte, and writes byte data to a new file. SaveAssets does not replace a
 * file that already exists.
 */
using System.IO;
using UnityEngine;

namespace SELBETO
{
    [System.Obsolete]
    public class UnityAssetUtil
    {
        /// <summary>
        /// 根据图片路径读取图片
        /// </summary>
        [System.Obsolete]
        public static Sprite ReadSprite(string _path)//读取图片资源
        {
            //图片转为byte数组
            byte[] bytes = FileUtil.ReadFileWithByte(_path);
            Texture2D tex = new Texture2D(2, 2);
            // LoadImage resizes the 2x2 placeholder to the decoded image's size.
            tex.LoadImage(bytes);

            if (tex == null)
                return null;

            // The sprite spans the whole texture with its pivot at the centre.
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// 读取图片
        /// </summary>
        [System.Obsolete]
        public Texture2D ReadTexture(string _path)//读取图片资源
        {
            //图片转为byte数组
            byte[] bytes = FileUtil.ReadFileWithByte(_path);
            Texture2D tex = new Texture2D(2, 2);
            // As in ReadSprite, the placeholder takes the decoded image's size. Unlike ReadSprite,
            // this is an instance method, so it needs an object to call it on.
            tex.LoadImage(bytes);

            return tex;
        }

        /// <summary>
        /// 保存资源,一般情况下用于保存图标
        /// </summary>
        /// <param name="path">完成路径</param>
        /// <param name="bytes">数据信息</param>
        /// <returns></returns>
        public static bool SaveAssets(string path, byte[] bytes)
        {
            FileInfo fileInfo = new FileInfo(path);
            // An existing file is left untouched and still reported as success.
            if (!fileInfo.Exists)
            {

                // Any exception while creating or writing the file, such as a missing parent
                // directory, yields false.
                try
                {
                    FileStream fs = fileInfo.Create();
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Close();
                    fs.Dispose();

                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
                return true;
        }
    }
}
