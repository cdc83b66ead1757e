/*
 * Orbit camera that circles a target transform. Holding the right mouse button turns it, keypad
 * minus/plus or comma/period zoom, keypad 4/6 or the arrow keys pan sideways, and a left click on
 * a collider picks a new focus point. Each frame, Update eases the actual rotation and distance
 * toward the requested yaw, pitch and desiredDistance, then places the camera behind the target.
 * BestAngle moves the camera toward a stored viewpoint and re-syncs the angles. OnlyViewSetting
 * and ViewRestting save and restore the view.
 */
using UnityEngine;
using DG.Tweening;
public class CameraControl : MonoBehaviour
{
    //就是大家都知道的target（引索）
    public Transform target;
    //镜头跳领域变量
    private float normalDistance;
    //镜头距离限制布尔
    public bool booPositionLimit = false;
    //镜头距离限制向量
    public Vector2 forward_backLimit = Vector2.zero;
    public Vector2 left_rightLimit = Vector2.zero;
    public Vector2 up_downLimit = Vector2.zero;
    //获取X轴的角度
    private float x = 0.0f;
    //y轴的角度
    private float y = 0.0f;

    //缩放滚轮的灵敏度
    [HideInInspector]
    public int MouseWheelSensitivity = 4;
    //镜头离目标点最小距离
    [HideInInspector]
    public float MouseZoomMin = 0f;
    //镜头离目标点最大距离
    [HideInInspector]
    public float MouseZoomMax = 30f;
    //跟随时候的平滑
    private float desiredDistance = 1f;
    [HideInInspector]
    public float zoomDampening = 10f;
    //X轴转动的灵敏度
    [HideInInspector]
    public float xSpeed = 1f;
    //Y轴转动的灵敏度
    [HideInInspector]
    public float ySpeed = 1f;
    //鼠标中轴移动的灵敏度
    [HideInInspector]
    public float targetSpeed = 1f;
    //下面就是Y轴的下限和上限
    [HideInInspector]
    public int yMinAngleLimit = -88;
    [HideInInspector]
    public int yMaxAngleLimit = 188;
    bool bolLerp;

    //富对象属性
    float distance;
    Vector3 vecBestAngle;
    Vector3 vecTarget;
    private bool booBestAngle = false;
    private float RecordTargetAndObjDisatance;
    private float LeftMove;
    private float RightMove;
    private float RecorddesiredDistance;
    Vector3 RecordvecBestAngle = Vector3.zero;
    Vector3 Recordtarget = Vector3.zero;
    // Use this for initialization
    void Start()
    //这个函数就是初始化了
    {

        bolLerp = true;
        booBestAngle = true;
        // Requires target to be assigned. The starting distance, yaw and pitch are taken from
        // where the camera is placed in the scene.
        this.desiredDistance = Vector3.Distance(target.position, transform.position);
        this.normalDistance = this.desiredDistance;
        x = transform.eulerAngles.y;
        y = transform.eulerAngles.x;
        vecTarget = target.position;
        // A point desiredDistance behind the target along the camera's facing. This is the
        // viewpoint that BestAngle moves toward.
        vecBestAngle = transform.rotation * new Vector3(0f, 0f, -desiredDistance) + target.position;
        RecordTargetAndObjDisatance = Vector3.Distance(transform.position, vecBestAngle);
    }

    /// <summary>
    /// 设置镜头指向到模型原点位置
    /// </summary>
    public void OnlyViewSetting()
    {
        // Must be called before ViewRestting. The record fields start at zero, so restoring first
        // would put the target at the origin and set desiredDistance to 0.
        RecordvecBestAngle = vecBestAngle;
        RecorddesiredDistance = desiredDistance;
        Recordtarget = target.localPosition;

        vecBestAngle = new Vector3(0, 0, -10); ;
        desiredDistance = 5f;
        target.localPosition = new Vector3(0, 0, 0);
    }
    public void ViewRestting()
    {
        vecBestAngle = RecordvecBestAngle;
        desiredDistance = RecorddesiredDistance;
        target.localPosition = Recordtarget;
    }
    void Update()
    {
        if(bolLerp)
        {
            if (Input.GetKeyDown(KeyCode.K) || !booBestAngle)
            {
                //条件得到以后，先调用一次计算，尽量不在Lerp挪动轴对象
                BestAngle(vecBestAngle, vecTarget);
            }
            if (Input.GetMouseButton(1) && booBestAngle)
            {
                x += Input.GetAxis("Mouse X") * xSpeed * 0.85f;
                y -= Input.GetAxis("Mouse Y") * ySpeed * 0.85f;
                y = Mathf.Clamp(y, yMinAngleLimit, yMaxAngleLimit);
            }
            //这部分是让镜头跳转平滑的
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(y, x, 0f), Time.deltaTime * (zoomDampening * 5 / distance));
            // 下面来确定滑轮不同的贞数移动的距离
            distance = normalDistance / MouseZoomMax;
            distance = Mathf.Clamp((distance), 0.2f, 1f);
            if (Input.GetKey(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.Comma))
            {
                //判断 键盘数字键 和::号 是否操作
                desiredDistance -= 5 * MouseWheelSensitivity * 1.02f * Time.deltaTime * distance;
            }

            if (Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.Period))
            {
                desiredDistance += 5 * MouseWheelSensitivity * 1.02f * Time.deltaTime * distance;
            }
            // With the default sensitivity of 4, each held zoom key changes desiredDistance by
            // 20.4 × distance units per second, for example 10.2 at distance 0.5. The result is
            // then kept within MouseZoomMin..MouseZoomMax.
            desiredDistance = Mathf.Clamp(desiredDistance, MouseZoomMin, MouseZoomMax);
            normalDistance = Mathf.Lerp(normalDistance, desiredDistance, Time.deltaTime * (zoomDampening / distance));

            if (Input.GetKey(KeyCode.Keypad4) || Input.GetKey(KeyCode.RightArrow))
            {
                RightMove -= Time.deltaTime * targetSpeed;
            }
            if (Input.GetKey(KeyCode.Keypad6) || Input.GetKey(KeyCode.LeftArrow))
            {
                LeftMove += Time.deltaTime * targetSpeed;
            }
            // LeftMove + RightMove form a single sideways offset along the camera's local x axis.
            // BestAngle resets both to zero.
            transform.position = transform.rotation * new Vector3(LeftMove + RightMove, 0, -normalDistance) + target.position;
            if (Input.GetMouseButtonDown(0) && booBestAngle)
            {
                RaycastHit hit;
                if (Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit))
                {
                    if (hit.transform != null)
                    {
                        // Only stores the new focus point. The camera does not move to it until
                        // BestAngle places the target there.
                        vecTarget = hit.transform.position;
                    }
                }
            }
        }
    }
    public void BestAngle(Vector3 bestAngle, Vector3 vec3Model)
    {
        booBestAngle = true;
        target.transform.position = vec3Model;
        LeftMove = 0; RightMove = 0;
        // If the camera is farther from bestAngle than the recorded distance, it moves a fraction
        // of the way there and turns to the target. vecBestAngle and the recorded distance are
        // then recomputed from the new rotation. Otherwise the camera is left in place.
        if (Vector3.Distance(transform.position, bestAngle) > RecordTargetAndObjDisatance)
        {
            transform.position = Vector3.Lerp(transform.position, bestAngle, Time.deltaTime * zoomDampening * desiredDistance * 0.02f);
            transform.LookAt(target);
            vecBestAngle = transform.rotation * new Vector3(0f, 0f, -desiredDistance) + target.position;
            RecordTargetAndObjDisatance = Vector3.Distance(target.position, vecBestAngle);
        }
        else
        {
            booBestAngle = true;
            bolLerp = true;
        }
        // Re-reading the angles from the transform stops Update's rotation easing from swinging
        // back to the old yaw and pitch.
        x = transform.eulerAngles.y;
        y = transform.eulerAngles.x;
        y = ClampAngle(y, yMinAngleLimit, yMaxAngleLimit);
    }
    /// <summary>
    /// Wraps the angle by one turn and then clamps it. With limits -88..188, an input of 350
    /// becomes -10, while 200 becomes -160 and is clamped to -88.
    /// </summary>
    private float ClampAngle(float angle, float min, float max)
    //安装角度
    {
        if (angle < min)
        {
            angle += 360;
        }
        if (angle > max)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }
}
