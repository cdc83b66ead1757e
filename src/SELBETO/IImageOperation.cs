/*
 * Declares one coroutine that loads a Sprite by path, sending progress to _p and the sprite to _c.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 图片异步加载接口
    /// </summary>
    public interface IImageOperation
    {
        IEnumerator LoadAsynSprite(string _path, Action<float> _p, Action<Sprite> _c);
    }
}
