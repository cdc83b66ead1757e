/*
 * Builds drawn strokes as PencilLine objects instantiated from a prefab under a parent transform,
 * with each point taken from the current input position through a camera. Each new line gets a
 * sorting order 16 above the one before and a LineHistory entry, which Undo, Redo and Clear work
 * on. Freehand mode appends a point on every hold. Arrow mode starts with extra points and then
 * moves the end point. A release discards strokes of one or two points unless rounded edges are
 * on, then removes the PencilLine component and keeps the rendered line. Width, colour and mode
 * are read only when a line is created.
 */
using UnityEngine;

namespace SELBETO
{
    public class PencilLineMgr
    {
        private ITouchEvent touchEvent;

        private Transform lineParent;

        /// <summary>
        /// Line width in world units; it defaults to 3 and is applied as both start and end width
        /// of each new line.
        /// </summary>
        private float pencialSize;

        /// <summary>
        /// When non-null, this gradient is used instead of pencilColor.
        /// </summary>
        private Gradient gradientColor;

        private Color pencilColor;

        private bool whetherCreatPaintLine = false;

        private bool roundedEdges = false;

        private bool whetherArrowModel;

        private PencilLine currentLine;

        private Transform currentArrowTrans;

        /// <summary>
        /// Running sorting-order counter, stepped by 16 per line: the first line gets order 0 and
        /// the second gets 16.
        /// </summary>
        private int linesCount;

        private LineHistory lineHistory;

        private Camera drawCamera;

        private float curDistance;
        public PencilLineMgr(Transform _lineParent, Camera _camera)
        {
            pencialSize = 3f;
            pencilColor = Color.black;
            roundedEdges = false;
            lineHistory = new LineHistory();
            drawCamera = _camera;
            lineParent = _lineParent;
            // Desktop input positions come from this service; mobile reads Input touches directly.
            touchEvent = SimpleContext.Get<ITouchEvent>();
        }

        private void CreatLine(GameObject linePrefab)
        {
            GameObject line = GameObject.Instantiate(linePrefab, Vector3.zero, Quaternion.identity);
            line.transform.SetParent(lineParent);
            if (whetherArrowModel)
            {
                // Arrow lines enable child 0 and keep child 1; pencil lines destroy child 1, so
                // the prefab needs at least two children.
                line.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                GameObject.Destroy(line.transform.GetChild(1).gameObject);
            }
            line.name = "pencilLine";
            currentLine = line.GetComponent<PencilLine>();
            linesCount += 16;
            line.SetActive(true);
            LineHistory.Element history = new LineHistory.Element();
            history.transform = line.transform;
            history.type = LineHistory.Element.EType.LINE;
            // The history entry and the renderer get the order from before the increment: 0, 16,
            // 32 and so on.
            history.sortingOrder = linesCount - 16;
            lineHistory.AddToPool(history);
            currentLine.SetSortingOrder(linesCount - 16);
            // Each line gets its own new material using the Sprites/Default shader.
            currentLine.SetMaterial(new Material(Shader.Find("Sprites/Default")));
            currentLine.createPaintLines = whetherCreatPaintLine;
            currentLine.SetWidth(pencialSize, pencialSize);
            if (gradientColor != null)
            {
                currentLine.SetColor(gradientColor);
            }
            else
            {
                currentLine.SetColor(pencilColor);
            }
            currentLine.lineRenderer.textureMode = LineTextureMode.Stretch;
            // The first point is the position at the time of the press.
            currentLine.AddPoint(GetCurrentPlatformClickPosition(drawCamera));
        }

        public void LineFeatureOnClickBegan(GameObject linePrefab)
        {
            CreatLine(linePrefab);
            if (currentLine != null && whetherArrowModel)
            {
                currentLine.AddPoint(GetCurrentPlatformClickPosition(drawCamera));
                // In arrow mode the line starts with this point plus the one added in CreatLine,
                // so later holds can move an end point away from the start.
                currentLine.AddPoint(GetCurrentPlatformClickPosition(drawCamera));
            }
        }

        public void LineFeatureOnClickReleased()
        {
            if (currentLine != null)
            {
                if (currentLine.GetPointsCount() == 0)
                {
                    // A stroke with no points is destroyed.
                    GameObject.Destroy(currentLine.gameObject);
                }
                else if (currentLine.GetPointsCount() == 1 || currentLine.GetPointsCount() == 2)
                {
                    // Without rounded edges, a stroke of one or two points counts as a tap: the
                    // counter step and history entry from CreatLine are undone and the object is
                    // destroyed.
                    if (!roundedEdges)
                    {
                        linesCount -= 16;
                        lineHistory.RemoveLastElement();
                        GameObject.Destroy(currentLine.gameObject);
                    }
                    else if (whetherArrowModel)
                    {
                        currentLine.MoveLineEndPointPosition(GetCurrentPlatformClickPosition(drawCamera));
                    }
                    else
                    {
                        // With rounded edges, a short pencil stroke is redrawn as three vertices:
                        // the first point, the last point, and the last point moved by -0.01 on z.
                        currentLine.lineRenderer.SetVertexCount(3);
                        currentLine.lineRenderer.SetPosition(0, currentLine.points[0]);
                        currentLine.lineRenderer.SetPosition(1, currentLine.points[currentLine.GetPointsCount() - 1]);
                        currentLine.lineRenderer.SetPosition(2, currentLine.points[currentLine.GetPointsCount() - 1] - new Vector3(0f, 0f, 0.01f));
                    }
                }
                // Destroys only the PencilLine component; the GameObject and its LineRenderer
                // stay, so the finished stroke remains visible and receives no more points.
                GameObject.Destroy(currentLine);
            }
            currentLine = null;
        }


        public void LineFeatureOnClickHold()
        {
            if (currentLine != null)
            {
                // A line that has been deactivated is shown again as soon as the pointer moves.
                if (!currentLine.gameObject.activeSelf)
                {
                    currentLine.gameObject.SetActive(true);
                }
                if (whetherArrowModel)
                {
                    // Arrows keep their start point fixed and follow the pointer with their end
                    // point.
                    currentLine.MoveLineEndPointPosition(GetCurrentPlatformClickPosition(drawCamera));
                }
                else
                {
                    currentLine.AddPoint(GetCurrentPlatformClickPosition(drawCamera));
                }
            }
        }

        public void Undo()
        {
            lineHistory.UnDo();
        }
        public void Redo()
        {
            lineHistory.Redo();
        }
        public void Clear()
        {
            // Empties the history and restarts sorting orders at 0.
            lineHistory.CleanPool();
            linesCount = 0;
            // Destroys every child of the parent, not only lines made here; Unity performs the
            // destroy at the end of the frame.
            foreach (Transform obj in lineParent)
            {
                GameObject.Destroy(obj.gameObject);
            }
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="gradien"></param>
        public void SetColor(Gradient gradien)
        {
            gradientColor = gradien;
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="_color"></param>
        public void SetColor(Color _color)
        {
            pencilColor = _color;
        }
        /// <summary>
        /// 设置尺寸
        /// </summary>
        /// <param name="size"></param>
        public void SetSize(float size)
        {
            // Read only by CreatLine, so the stroke in progress keeps its width.
            pencialSize = size;
            Debug.Log("[mei] [PencilDrawer] SetSize = " + pencialSize);
        }

        /// <summary>
        /// 设置画箭头还是线的
        /// </summary>
        /// <param name="op">true是画箭头 false是画线</param>
        public void SetArrowOrPencil(bool op)
        {
            // True draws arrows, false draws freehand lines; it is read when a line is created and
            // on every press, hold and release.
            whetherArrowModel = op;
        }

        /// <summary>
        /// 获取采集到的坐标
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        private Vector3 GetCurrentPlatformClickPosition(Camera camera)
        {
            // On mobile with no active touch the position stays at the screen origin.
            Vector3 inputPos = Vector3.zero;
            if (Application.isMobilePlatform)
            {
                if (Input.touchCount > 0)
                {
                    inputPos = Input.GetTouch(0).position;
                }
            }
            else
            {
                inputPos = touchEvent.TouchPosition;
            }

            if (camera.orthographic)
            {
                // z is the distance that ScreenToWorldPoint uses. For an orthographic camera x and
                // y do not depend on it, so it only sets the depth of the points. For other
                // cameras z stays 0.
                inputPos.z = -15f;
            }
            inputPos = camera.ScreenToWorldPoint(inputPos);
            return inputPos;
        }

        //关键代码
        public Texture2D CaptureCamera(Camera camera, Rect rect)
        {
            // 创建一个RenderTexture对象
            RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
            camera.targetTexture = rt;
            // Renders the camera once into a temporary screen-sized RenderTexture and copies rect,
            // in screen pixels, out of it. The rect's size is truncated to int, and the caller
            // owns the returned Texture2D.
            camera.Render();

            // 激活这个rt, 并从中中读取像素。
            RenderTexture.active = rt;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
            // Reads from RenderTexture.active with a bottom-left origin; rect (100, 50, 200, 150)
            // copies a 200 by 150 block that starts 100 pixels right of and 50 pixels above the
            // corner.
            screenShot.ReadPixels(rect, 0, 0);       // 注：这个时候，它是从RenderTexture.active中读取像素
            screenShot.Apply();

            // 重置相关参数，以使用camera继续在屏幕上显示
            camera.targetTexture = null;
            // The camera target and the active render texture are reset before rt is destroyed, so
            // the camera renders to the screen again.
            RenderTexture.active = null;
            GameObject.Destroy(rt);
            return screenShot;
        }


        public void SetRoundedEdges(bool op)
        {
            // Decides whether a release with one or two points keeps the stroke instead of
            // discarding it.
            roundedEdges = op;
        }

        public void SetWhetherCreatPaintLine(bool op)
        {
            // Copied into createPaintLines on each line as it is created.
            whetherCreatPaintLine = op;
        }
    }
}
