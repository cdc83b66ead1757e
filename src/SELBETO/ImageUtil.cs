/*
 * Produces and edits Texture2D images: screen or camera captures, rescaling, PNG and JPG encoding,
 * sprites built from textures or encoded bytes, side-by-side merging and watermark blending. The
 * capture overloads without a rect fill in the full screen size and defer to the rect versions.
 * The camera versions render into a temporary RenderTexture and read from it. ScaleTexture,
 * MergeTextures and AddWatermark read source pixels on the CPU, so their input textures must be
 * readable.
 */
using UnityEngine;
namespace SELBETO
{
    public static class ImageUtil
    {

        public static Texture2D CaptureScreen(Rect _rect, bool isEnabledAlpha)
        {
            //创建纹理大小
            TextureFormat format = isEnabledAlpha ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            // The rect is read from whatever render target is active when this runs and copied to
            // the new texture's origin. Its width and height are truncated to whole pixels.
            Texture2D tex = new Texture2D((int)_rect.width, (int)_rect.height, format, false);
            //读取屏幕像素信息并存储为纹理数据
            tex.ReadPixels(_rect, 0, 0);
            // Apply uploads the pixels read on the CPU to the GPU copy; without it the texture
            // would not show the captured image when drawn.
            tex.Apply();

            return tex;
        }

        public static Texture2D CaptureScreen(bool isEnabledAlpha = false)
        {
            return CaptureScreen(new Rect(0, 0, Screen.width, Screen.height), isEnabledAlpha);
        }

        public static Texture2D CaptureScreen(Camera _cam, Rect _rect, bool isEnabledAlpha)
        {
            Debug.Log("CAPTURE:  " + _cam);
            // The 24-bit depth buffer lets the camera depth-test while rendering into this
            // texture. It is screen-sized, so the camera draws as on screen and the rect, in screen
            // pixels, is read from the same place.
            RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
            // The camera draws into rt only for this one Render call. Making rt active afterwards
            // is what points ReadPixels at it instead of the screen.
            _cam.targetTexture = rt;
            _cam.Render();
            RenderTexture.active = rt;
            TextureFormat format = isEnabledAlpha ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            Texture2D tex = new Texture2D((int)_rect.width, (int)_rect.height, format, false);
            tex.ReadPixels(_rect, 0, 0);
            tex.Apply();

            // Both targets are reset, so the camera draws to the screen again and later ReadPixels
            // calls do not read from the destroyed texture.
            _cam.targetTexture = null;
            RenderTexture.active = null;

            // The temporary RenderTexture is released here; only the Texture2D copy outlives the
            // call.
            GameObject.Destroy(rt);

            return tex;
        }

        public static Texture2D CaptureScreen(Camera _cam, bool isEnabledAlpha = false)
        {
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            return CaptureScreen(_cam, rect, isEnabledAlpha);
        }



        /// <summary>
        /// 将纹理进行缩放
        /// </summary>
        /// <param name="_texture">原纹理</param>
        /// <param name="_targetWidth">目标宽度</param>
        /// <param name="_targetHeigh">目标高度</param>
        /// <returns></returns>
        public static Texture2D ScaleTexture(Texture2D _texture, int _targetWidth, int _targetHeigh)
        {
            Texture2D tex = new Texture2D(_targetWidth, _targetHeigh, _texture.format, false);
            for (int i = 0; i < tex.height; i++)
            {
                for (int j = 0; j < tex.width; j++)
                {
                    // Each target pixel samples the source at normalized coordinates. Example:
                    // shrinking a width of 4 to 2 samples u = 0/2 and 1/2, i.e. 0 and 0.5 across
                    // the source.
                    Color newColor = _texture.GetPixelBilinear((float)j / tex.width, (float)i / tex.height);
                    tex.SetPixel(j, i, newColor);
                }
            }
            tex.Apply();

            return tex;
        }

        public static Texture2D ScaleTexture(this Texture2D _texture, float _scale)
        {
            // The scaled sizes are truncated: 0.5 on 1920x1080 gives 960x540, and 0.3 on a width
            // of 1919 gives 575 from 575.7.
            int tW = (int)(_texture.width * _scale);
            int tH = (int)(_texture.height * _scale);

            return ScaleTexture(_texture, tW, tH);
        }


        public static byte[] TextureToPNG(Texture2D _texture)
        {
            return _texture.EncodeToPNG();
        }

        public static byte[] TextureToJPG(this Texture2D _texture)
        {
            return _texture.EncodeToJPG();
        }


        //texture转换为sprite  
        public static Sprite Texture2Sprite(Texture2D _texture)
        {
            // The sprite covers the whole texture with its pivot at the centre.
            return Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));
        }


        public static Texture2D Byte2Texture(byte[] _bytes)
        {
            // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image's
            // dimensions.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(_bytes);

            return texture;
        }

        public static Sprite Byte2Sprite(byte[] _bytes)
        {
            Texture2D texture = new Texture2D(2, 2);
            bool isloadSuccess = texture.LoadImage(_bytes);

            return Texture2Sprite(texture);
        }


        public static Texture2D MergeTextures(params Texture2D[] _texs)
        {
            // The textures are placed left to right along the bottom edge. The result is as wide
            // as all inputs together and as tall as the tallest: for 100x50 and 200x80 it is
            // 300x80. Passing no arguments returns null.
            if (_texs.Length == 0)
                return null;
            int width = 0;
            int height = 0;
            for (int i = 0; i < _texs.Length; i++)
            {
                width += _texs[i].width;
                if (i > 0)
                {
                    if (_texs[i].height > height)
                    {
                        height = _texs[i].height;
                    }
                }
                else
                {
                    height = _texs[i].height;
                }
            }
            Texture2D tex = new Texture2D(width, height);
            int x = 0;
            int y = 0;
            for (int i = 0; i < _texs.Length; i++)
            {
                Color32[] cl = _texs[i].GetPixels32(0);

                // Before each later texture is written, x advances by the previous texture's
                // width, so each starts where the last ended; in the example above the second
                // starts at x = 100.
                if (i > 0)
                    tex.SetPixels32(x += _texs[i - 1].width, y, _texs[i].width, _texs[i].height, cl);
                else
                    tex.SetPixels32(x, y, _texs[i].width, _texs[i].height, cl);
            }

            tex.Apply();
            return tex;
        }

        /// <summary>
        /// 添加水印
        /// </summary>
        /// <param name="background">背景图片</param>
        /// <param name="watermark">水印图片</param>
        /// <param name="_offsetX">水印位置:左下角x坐标</param>
        /// <param name="_offsetY">水印位置:左下角y坐标</param>
        /// <returns></returns>
        public static Texture2D AddWatermark(this Texture2D background, Texture2D watermark, int _offsetX, int _offsetY)
        {
            // The watermark's bottom-left corner goes at (_offsetX, _offsetY) in the background,
            // where (0, 0) is the background's bottom-left pixel.
            int endi = _offsetX + watermark.width;    //计算要遍历的水印宽度
            int startj = _offsetY;                    //确定水印图左下角坐标
            int endj = startj + watermark.height;     //计算要遍历的水印高度
            for (int i = _offsetX; i < endi; ++i)   //遍历水印所在的每一列
            {
                for (int j = startj; j < endj; ++j) //遍历水印所在的每一行
                {
                    Color bgColor = background.GetPixel(i, j);         //获取背景图指定点颜色信息
                    Color wmColor = watermark.GetPixel(i - _offsetX, j - startj);  //获取水印图指定点颜色信息
                    // The watermark alpha is the blend weight: 0 keeps the background, 1 replaces
                    // it, and 0.25 gives 75% background and 25% watermark colour.
                    Color newColor = Color.Lerp(bgColor, wmColor, wmColor.a / 1f); //将背景图与水印图颜色进行混合
                    background.SetPixel(i, j, newColor);            //将混合后颜色信息设置到背景图纹理上对应坐标点
                }
            }
            // The background is modified in place and the same instance is returned, so the
            // caller's original texture changes too.
            background.Apply();                                             //背景图纹理信息应用设置
            return background;
        }


    }

}
