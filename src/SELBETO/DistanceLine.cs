/*
 * Draws a two-point line from this object's position to EndPointer and labels it with the
 * distance, scaled into metres or centimetres. Awake sets up the LineRenderer, finds the child
 * TextMesh, and applies the default unit, width and label rotation. After that, every Update
 * copies both world positions into the line, turns the label's parent to face back along the line
 * and rewrites the text. The end point can be moved by position, by object or by a name looked up
 * through GetInstance().GetObject, and the start point by copying another object's pose. Instance
 * holds whichever component ran Awake most recently.
 */
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// ExecuteInEditMode lets Update run in the editor as well, so the line and label follow the
    /// pointer without entering play mode.
    /// </summary>
    [ExecuteInEditMode()]
    [RequireComponent(typeof(LineRenderer))]
    public class DistanceLine : ObjectControlBase
    {
        /// <summary>
        /// 单位类型
        /// </summary>
        public enum UnitType
        {
            /// <summary>
            /// METER maps to a factor of 0.001 in SetUnit, so 1500 world units read 1.500m.
            /// </summary>
            METER,
            CENTIMETER,
        }
        /// <summary>
        /// 实例
        /// </summary>
        public static DistanceLine Instance;
        /// <summary>
        /// 线
        /// </summary>
        private LineRenderer lr;
        /// <summary>
        /// 结束指针
        /// </summary>
        public Transform EndPointer;
        /// <summary>
        /// 线坐标点
        /// </summary>
        Vector3[] lrPositions;
        /// <summary>
        /// 距离文本
        /// </summary>
        public TextMesh DistanceText;

        /// <summary>
        /// 距离
        /// </summary>
        private float mDistance;

        /// <summary>
        /// Holds the raw, unscaled world distance, and only SetPointPosition(Vector3) writes it.
        /// Update and GetDistance never touch it, so it goes stale if EndPointer is moved any other
        /// way.
        /// </summary>
        public float Distance
        {
            get { return mDistance; }
            set { mDistance = value; }
        }

        // 单位
        private float unit = 0.001f;
        // 单位简写
        private string unitStr = "m";

        protected override void Awake()
        {
            // Assigned before base.Awake, so the last component to awaken replaces any earlier
            // Instance.
            Instance = this;
            base.Awake();
            lr = GetComponent<LineRenderer>();
            lr.positionCount = 2;
            lrPositions = new Vector3[2];
            // Overwrites any DistanceText set in the inspector. SetLineWidth and SetTextDirection
            // below dereference it, so a child TextMesh must exist.
            DistanceText = GetComponentInChildren<TextMesh>();
            SetUnit(UnitType.METER);
            // The same 0.005 sets both the line width and the label's uniform scale.
            SetLineWidth(0.005f);
            SetTextDirection(180);

        }
        void Update()
        {
            // Without an end pointer or a label there is nothing to draw, so the line keeps its
            // last positions.
            if (EndPointer == null || DistanceText == null)
            {
                return;
            }

            lrPositions[0] = transform.position;
            lrPositions[1] = EndPointer.position;

            lr.SetPositions(lrPositions);
            // The label's parent faces the opposite way from start-to-end, and the text under it
            // is turned a further 180 degrees about Y by SetTextDirection in Awake.
            DistanceText.transform.parent.forward = -1 * (EndPointer.position - transform.position).normalized;
            DistanceText.text = GetDistanceStr();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }


        /// <summary>
        /// 获取距离
        /// </summary>
        /// <returns></returns>
        public float GetDistance()
        {
            // Needs a non-null EndPointer. For example, 150 world units apart gives 0.15 with the
            // metre factor.
            return Vector3.Distance(EndPointer.position, transform.position) * unit;

        }

        /// <summary>
        /// 获取距离文本
        /// </summary>
        /// <returns></returns>
        public string GetDistanceStr()
        {
            float dis = GetDistance();
            // Formats with three decimals in the current culture and appends the suffix, so 0.15
            // becomes "0.150m".
            return dis.ToString("f3") + unitStr;
        }
        /// <summary>
        /// 设置单位
        /// </summary>
        /// <param name="_unitType"></param>
        public void SetUnit(UnitType _unitType)
        {
            // An unrecognised value leaves the previous factor and suffix in place.
            if (_unitType == UnitType.METER)
            {
                unit = 0.001f;
                unitStr = "m";
            }
            else if (_unitType == UnitType.CENTIMETER)
            {
                // Centimeter scales by 0.1, a hundred times the meter factor, so 150 units reads
                // 15.000cm.
                unit = 0.1f;
                unitStr = "cm";
            }
        }
        /// <summary>
        /// 设置线宽
        /// </summary>
        /// <param name="_size"></param>
        public void SetLineWidth(float _size)
        {
            //设置线渲染器线宽
            lr.startWidth = _size;
            lr.endWidth = _size;
            //设置文本大小
            DistanceText.transform.localScale = new Vector3(_size, _size, _size);
        }

        public void SetTextDirection(float _dir)
        {
            // Only the Y angle is set, in degrees; X and Z are reset to zero.
            DistanceText.transform.localEulerAngles = new Vector3(0, _dir, 0);
        }
        /// <summary>
        /// 开关
        /// </summary>
        public void Show()
        {
            // Deactivating the GameObject also stops Update, so the line and label freeze until
            // Show is called.
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置结束点位置
        /// </summary>
        /// <param name="_pos">Position.</param>
        public void SetPointPosition(Vector3 _pos)
        {
            // With no end pointer, both the move and the distance update are skipped.
            if (EndPointer == null)
            {
                return;
            }
            EndPointer.position = _pos;
            // Stored without the unit factor, unlike GetDistance.
            mDistance = Vector3.Distance(EndPointer.position, transform.position);
        }

        /// <summary>
        /// 设置结束点位置
        /// </summary>
        /// <param name="_target">Target.</param>
        public void SetPointPosition(GameObject _target)
        {
            if (_target ==  null)
            {
                return;
            }
            // Only the target's position is used; its rotation is ignored for the end point.
            SetPointPosition(_target.transform.position);

        }

        /// <summary>
        /// 设置结束点位置
        /// </summary>
        /// <param name="_targetName">Target name.</param>
        public void SetPointPosition(string _targetName)
        {
            // A name that isn't found reaches the GameObject overload, whose null check makes the
            // call do nothing.
            var obj = GetInstance().GetObject(_targetName);
            SetPointPosition(obj);
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="_target">Target.</param>
        public void SetPosition(GameObject _target)
        {
            if (_target == null)
            {
                return;
            }
            // Both position and rotation are copied, and the end pointer stays where it was, so
            // the measured distance changes.
            this.transform.position = _target.transform.position;
            this.transform.rotation = _target.transform.rotation;
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="_targetName">Target name.</param>
        public void SetPosition(string _targetName)
        {
            var obj = GetInstance().GetObject(_targetName);
            SetPosition(obj);
        }

        /// <summary>
        /// 获取一个方向的end位置
        /// </summary>
        /// <returns>The end position.</returns>
        /// <param name="_distance">Distance.</param>
        public Vector3 GetEndPosition(float _distance)
        {
            // Euler(90,0,0) turns +Z into -Y in world space, whatever this object's own rotation.
            // A _distance of 500 therefore gives a point 0.5 units straight below, using the same
            // 0.001 scale as METER.
            return Quaternion.Euler(90, 0, 0) * new Vector3(0, 0, 0.001f * _distance) + transform.position;
        }
    }
}
