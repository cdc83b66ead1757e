using System;
using System.Collections;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 图片加载
    /// </summary>
    public class ImageOperation : IImageOperation
    {
        public IEnumerator LoadAsynSprite(string _path, Action<float> _p, Action<Sprite> _c)
        {
            using (var pLoader = new WWW(GetPath(_path)))
            {
                // Progress is sent once per frame until isDone, so a file that finishes at once
                // may never report progress.
                while (!pLoader.isDone)
                {
                    if (_p != null)
                    {
                        _p(pLoader.progress);
                    }

                    yield return null;
                }

                yield return pLoader;
                var pBytes = pLoader.bytes;
                var pSprite = ImageUtil.Byte2Sprite(pBytes);
                if (_c != null)
                {
                    _c(pSprite);
                }
            }
        }

        public IEnumerator LoadAsynTexture(string _path, Action<float> _p, Action<Texture> _c)
        {
            using (var pLoader = new WWW(GetPath(_path)))
            {
                while (!pLoader.isDone)
                {
                    if (_p != null)
                    {
                        _p(pLoader.progress);
                    }

                    yield return null;
                }

                yield return pLoader;
                var pBytes = pLoader.bytes;
                var pTexture = ImageUtil.Byte2Texture(pBytes);
                if (_c != null)
                {
                    _c(pTexture);
                }
            }
        }

        private string GetPath(string _path)
        {
            return "file:///" + _path;
        }
    }
}
