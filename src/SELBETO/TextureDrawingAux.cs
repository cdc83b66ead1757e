/*
 * Keeps a Color array as the working copy of a Texture2D's pixels: each drawing call changes the
 * array, then copies the touched rectangle into the texture and calls Apply. Undo history is a
 * list of full pixel snapshots with a cursor: AddPencilDrawTexture pushes a snapshot, while Undo
 * and ReDo move the cursor and copy that snapshot back. Drawing alone records nothing, so callers
 * call AddPencilDrawTexture after each stroke.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 在纹理上画图：画笔线段、实心圆、贴图，清空，保存为PNG，按笔撤销/重做。
    /// 坐标是从左下角算起的像素。
    /// </summary>
    public class TextureDrawingAux
    {
        /// <summary>
        /// 撤销记录的最多步数
        /// </summary>
        private const int MAX_HISTORY = 10;

        private readonly int width;
        private readonly int height;
        private readonly Texture2D texture;
        /// <summary>
        /// Row-major with index y*width+x and row 0 at the bottom; Undo and ReDo replace the whole
        /// array.
        /// </summary>
        private Color[] pixels;

        /// <summary>
        /// 每一步（抬笔、清空）后的像素
        /// </summary>
        private List<Color[]> history = new List<Color[]>();
        /// <summary>
        /// Index of the snapshot shown now; it is -1 until the first step is recorded.
        /// </summary>
        private int historyIndex = -1;

        public TextureDrawingAux(int _width, int _height)
        {
            // Sizes below 1 are raised to 1, so the texture and the array always hold at least one
            // pixel.
            width = Math.Max(1, _width);
            height = Math.Max(1, _height);
            texture = new Texture2D(width, height);
            pixels = new Color[width * height];
        }

        public Texture2D Texture { get { return texture; } }

        public int Width { get { return width; } }

        public int Height { get { return height; } }

        /// <summary>
        /// 用一个颜色填满，记为一步
        /// </summary>
        public void Clear(Color _color)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = _color;
            }
            ApplyAll();
            AddPencilDrawTexture();
        }

        /// <summary>
        /// 画一段粗线：沿线段每隔一个像素画一个实心圆
        /// </summary>
        public void DrawPencil(Vector2 _from, Vector2 _to, int _size, Color _color, bool _erase)
        {
            float dx = _to.x - _from.x;
            float dy = _to.y - _from.y;
            // One step per pixel of length, rounded up: from (0,0) to (3,4) the length is 5, so
            // six circles are drawn at t=0,0.2,...,1. A zero-length segment still draws the same
            // point twice.
            int steps = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy)));
            for (int i = 0; i <= steps; i++)
            {
                float t = (float)i / steps;
                DrawCircleFill((int)Math.Round(_from.x + dx * t), (int)Math.Round(_from.y + dy * t), _size, _color, _erase);
            }
        }

        /// <summary>
        /// 实心圆；擦除时直接替换颜色，否则按透明度叠加
        /// </summary>
        public void DrawCircleFill(int _x, int _y, int _radius, Color _color, bool _erase)
        {
            // A negative radius acts as 0, a single pixel. The box is clipped to the texture, so a
            // center far off the edge draws nothing, and Apply skips the empty box.
            int r = Math.Max(0, _radius);
            int minX = Math.Max(0, _x - r);
            int maxX = Math.Min(width - 1, _x + r);
            int minY = Math.Max(0, _y - r);
            int maxY = Math.Min(height - 1, _y + r);
            for (int y = minY; y <= maxY; y++)
            {
                for (int x = minX; x <= maxX; x++)
                {
                    int ox = x - _x;
                    int oy = y - _y;
                    // Keeps points within distance r of the center, edges included; r=1 gives the
                    // center and its four neighbours.
                    if (ox * ox + oy * oy <= r * r)
                    {
                        SetPixel(x, y, _color, _erase);
                    }
                }
            }
            Apply(minX, minY, maxX, maxY);
        }

        /// <summary>
        /// 把贴图按透明度叠加画到(x,y)起的位置，超出部分不画
        /// </summary>
        public void DrawTexture(int _x, int _y, Texture2D _texture)
        {
            int minX = Math.Max(0, _x);
            // Clipped box in canvas pixels; x-_x and y-_y map each pixel back into the source
            // texture, which is blended by its own alpha.
            int maxX = Math.Min(width - 1, _x + _texture.width - 1);
            int minY = Math.Max(0, _y);
            int maxY = Math.Min(height - 1, _y + _texture.height - 1);
            for (int y = minY; y <= maxY; y++)
            {
                for (int x = minX; x <= maxX; x++)
                {
                    SetPixel(x, y, _texture.GetPixel(x - _x, y - _y), false);
                }
            }
            Apply(minX, minY, maxX, maxY);
        }

        /// <summary>
        /// 记下当前画面为一步（抬笔时）；之后的重做记录作废
        /// </summary>
        public void AddPencilDrawTexture()
        {
            // After an Undo, steps past the cursor are dropped, so a new stroke starts a fresh
            // redo line.
            if (historyIndex < history.Count - 1)
            {
                history.RemoveRange(historyIndex + 1, history.Count - historyIndex - 1);
            }
            history.Add((Color[])pixels.Clone());
            if (history.Count > MAX_HISTORY)
            {
                // Past ten snapshots the oldest is dropped, so at most nine Undos are possible
                // from the newest step.
                history.RemoveAt(0);
            }
            historyIndex = history.Count - 1;
        }

        /// <summary>
        /// 回到上一步
        /// </summary>
        public void Undo()
        {
            // Index 0 is the oldest kept snapshot, so Undo stops there. The snapshot is cloned so
            // that later drawing doesn't change the history entry.
            if (historyIndex <= 0)
            {
                return;
            }
            historyIndex--;
            pixels = (Color[])history[historyIndex].Clone();
            ApplyAll();
        }

        /// <summary>
        /// 重做撤销的一步
        /// </summary>
        public void ReDo()
        {
            if (historyIndex >= history.Count - 1)
            {
                return;
            }
            historyIndex++;
            pixels = (Color[])history[historyIndex].Clone();
            ApplyAll();
        }

        /// <summary>
        /// 保存为PNG，文件夹不存在时先创建
        /// </summary>
        public void SaveToFile(string _filePath)
        {
            // A bare file name has no directory part, so nothing is created and the file is
            // written relative to the working directory.
            string dir = Path.GetDirectoryName(_filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(_filePath, texture.EncodeToPNG());
        }

        private void SetPixel(int _x, int _y, Color _color, bool _replace)
        {
            int index = _y * width + _x;
            // Replace mode and opaque colors overwrite the pixel; otherwise source-over blending
            // applies. With source alpha 0.5 on an opaque pixel, a = 0.5 + 1*0.5 = 1, and each
            // channel is an even mix of the two colors.
            if (_replace || _color.a >= 1f)
            {
                pixels[index] = _color;
                return;
            }
            Color dst = pixels[index];
            float a = _color.a + dst.a * (1f - _color.a);
            if (a <= 0f)
            {
                pixels[index] = new Color(0f, 0f, 0f, 0f);
                return;
            }
            pixels[index] = new Color(
                (_color.r * _color.a + dst.r * dst.a * (1f - _color.a)) / a,
                (_color.g * _color.a + dst.g * dst.a * (1f - _color.a)) / a,
                (_color.b * _color.a + dst.b * dst.a * (1f - _color.a)) / a,
                a);
        }

        private void ApplyAll()
        {
            Apply(0, 0, width - 1, height - 1);
        }

        /// <summary>
        /// 把改动的区域写进纹理
        /// </summary>
        private void Apply(int _minX, int _minY, int _maxX, int _maxY)
        {
            if (_minX > _maxX || _minY > _maxY)
            {
                return;
            }
            for (int y = _minY; y <= _maxY; y++)
            {
                for (int x = _minX; x <= _maxX; x++)
                {
                    texture.SetPixel(x, y, pixels[y * width + x]);
                }
            }
            texture.Apply();
        }
    }
}
