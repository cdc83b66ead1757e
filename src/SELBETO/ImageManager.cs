/*
 * Captures the whole screen, or one camera's view within a rectangle, into a Texture2D inside a
 * coroutine on this singleton and hands the result to a callback. The overloads without a camera
 * pass null, which selects a full-screen capture. Those with a camera but no rectangle use the
 * screen size as the rectangle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    public class ImageManager : MonoSingleton<ImageManager>
    {
        private Texture2D captrueTexture;
        private Sprite captrueSprite;

        public void Capture(bool _isEnableAlpha = false)
        {
            Capture(null, _isEnableAlpha, null);
        }

        public void Capture(bool _isEnableAlpha, Action<Sprite> _action = null)
        {
            Capture(null, _isEnableAlpha, _action);
        }

        public void Capture(Camera _cam, Rect _rect, bool _isEnableAlpha, Action<Sprite> _action = null)
        {
            Coroutine co = StartCoroutine(IECapture(_cam, _rect, _isEnableAlpha, _action));
        }

        public void Capture(Camera _cam, bool _isEnableAlpha, Action<Sprite> _action = null)
        {
            Rect rect = new Rect(0f, 0f, Screen.width, Screen.height);
            StartCoroutine(IECapture(_cam, rect, _isEnableAlpha, _action));
        }

        private IEnumerator IECapture(Camera _cam, Rect _rect, bool _isEnableAlpha, Action<Sprite> _action)
        {
            // Waiting for the end of the frame lets rendering finish before pixels are read; the
            // second wait delays the callback by one more frame.
            yield return new WaitForEndOfFrame();
            if (_cam == null)
            {
                captrueTexture = ImageUtil.CaptureScreen(_isEnableAlpha);
            }
            else
            {
                captrueTexture = ImageUtil.CaptureScreen(_cam, _rect, _isEnableAlpha);
            }
            // The texture and sprite stay in these fields until the next capture or ClearCapture.
            captrueSprite = ImageUtil.Texture2Sprite(captrueTexture);

            yield return new WaitForEndOfFrame();
            if (_action != null)
            {
                _action(captrueSprite);
            }   
        }

        /// <summary>
        /// Callers must run this themselves with StartCoroutine. Unlike the sprite version, it
        /// clears both fields after the callback, so the callback's own reference is the only one
        /// kept.
        /// </summary>
        public IEnumerator IECapture(Camera _cam, Rect _rect, bool _isEnableAlpha, Action<Texture2D> _action)
        {
            yield return new WaitForEndOfFrame();
            if (_cam == null)
            {
                captrueTexture = ImageUtil.CaptureScreen(_isEnableAlpha);
            }
            else
            {
                captrueTexture = ImageUtil.CaptureScreen(_cam, _rect, _isEnableAlpha);
            }

            yield return new WaitForEndOfFrame();
            if (_action != null)
            {
                _action(captrueTexture);
            }
            ClearCapture();
        }

        public void ClearCapture()
        {
            captrueTexture = null;
            captrueSprite = null;
        }
    }
}
