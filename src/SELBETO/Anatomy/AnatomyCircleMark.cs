/*
 * Builds and drives a clickable circle marker for one hotspot under a given parent transform.
 * OnCreate loads two prefabs by resource path. One is an anchor placed at the hotspot. The other
 * is a button wrapped in an empty holder. OnCreate wires pointer events to the button, reports it
 * through the create callback and then hides both. While State is true, OnUpdate turns the holder
 * toward the main camera and resizes and repositions both by camera distance. Subclasses only pick
 * the prefab paths and callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 都在默认支架模型上操作
    /// </summary>
    public class AnatomyCircleMark : AnatomyMarkBase
    {
        /// <summary>
        /// Called once at the end of OnCreate with the button GameObject and the hotspot Id; when
        /// null, no call is made.
        /// </summary>
        protected System.Action<object, string> actionCreat;
        /// <summary>
        /// Called with the hotspot Id on the button's click-up event; it is public, so it can be
        /// assigned after construction.
        /// </summary>
        public System.Action<string> actionClick;

        /// <summary>
        /// markObject is the empty holder of the button and markRootObject is the anchor; both are
        /// parented to Root, so OnUpdate can mix their local positions.
        /// </summary>
        private Transform markObject;
        private Transform markRootObject;
        private ITriggerEvent _event;

        protected float offset;

        /// <summary>
        /// Camera.main is read only once, so a camera made main later is not followed.
        /// </summary>
        protected Camera mainCam;
        protected Transform mainCamTrans;
        protected string markRootPath;
        protected string markButtonPath;

        public AnatomyCircleMark(Transform root,HotPointInfo hotPointInfos):base(root,hotPointInfos)
        {
            offset = -0.0001f; //模型之外的点
            Root = root;
            mainCam = Camera.main;
            mainCamTrans = mainCam.transform;
            State = false;
            markRootPath = "AnatomyPoint/CircleMarkRoot";
            markButtonPath = "AnatomyPoint/CircleMarkButton";
        }

        public override void OnCreate()
        {
            //根对象
            var _rootAnchor = Object.Instantiate(Resources.Load<GameObject>(markRootPath));
            GameObject _rootChild = new GameObject();

            GameObject _markChild = Object.Instantiate(Resources.Load<GameObject>(markButtonPath));
            _markChild.transform.parent = _rootChild.transform;
            _markChild.transform.localEulerAngles = Vector3.zero;
            _markChild.transform.localPosition = new Vector3(0, 0, 0);
            // The button starts at scale 0.2; the first pointer event overwrites this with 1.0 or
            // 1.2.
            _markChild.transform.localScale = Vector3.one * 0.2f;
            _markChild.name = hotPointInfos.Id;

            _rootChild.transform.parent = Root;
            _rootAnchor.transform.parent = Root;
            // Rotating by the identity leaves the vector unchanged, so the holder starts at the
            // position plus 0.1 times Forward until OnUpdate replaces that offset.
            Vector3 hotPointOffset = Quaternion.identity * Util.StringToVector3(hotPointInfos.Forward) * 0.1f;
            _rootChild.transform.localPosition = Util.StringToVector3(hotPointInfos.Position) + hotPointOffset;
            // Forward is a world-space direction, while the position below is local to Root.
            _rootAnchor.transform.forward = Util.StringToVector3(hotPointInfos.Forward);
            _rootAnchor.transform.localPosition = Util.StringToVector3(hotPointInfos.Position);
            _rootAnchor.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

            markObject = _rootChild.transform;
            markRootObject = _rootAnchor.transform;

            _event = _markChild.AddComponent<ObjectTriggerEvent>();
            // Hover grows the button to 1.2 and press shrinks it to 1.0. Click-up restores 1.2 and
            // reports the Id. Exit returns it to 1.0.
            _event.OnEnter = (o) => { _markChild.transform.localScale = Vector3.one * 1.2f; };
            _event.OnClickDown = (o) => { _markChild.transform.localScale = Vector3.one * 1f; };
            _event.OnClickUp = (o) =>
            {
                _markChild.transform.localScale = Vector3.one * 1.2f;
                if (actionClick != null)
                {
                    actionClick(hotPointInfos.Id);
                }
            };
            _event.OnExit = (o) => { _markChild.transform.localScale = Vector3.one * 1.0f; };
           
            if (actionCreat != null)
            {
                actionCreat(_markChild, hotPointInfos.Id);
            }
            // Marks start hidden with State false, so OnUpdate does nothing until Show is called.
            Hide();
        }

        public override void Dispose()
        {
            // The base method clears Root and the hotspot data; destroying the holder also takes
            // the button parented to it.
            base.Dispose();
            if (markObject != null)
            {
                Object.Destroy(markObject.gameObject);
            }

            if (markRootObject != null)
            {
                Object.Destroy(markRootObject.gameObject);
            }
        }

        public override void OnUpdate()
        {
            if (!State)
            {
                return;
            }

            if (markObject == null || markRootObject == null)
            {
                return;
            }

            markObject.LookAt(mainCam.transform);
            // The scale is 0.8 per unit of distance, clamped to [0.5, 2]. At 1 unit it is 0.8; at
            // 5 units, 4 clamps to 2; at 0.3 units, 0.24 clamps to 0.5.
            float _count = Vector3.Distance(markObject.position, mainCamTrans.position) * 0.8f;
            _count = Mathf.Clamp(_count, 0.5f, 2);
            Vector3 _scale = new Vector3(_count, _count, _count);
            markObject.localScale = _scale;
            // The holder sits 0.3 times the scale along the anchor's forward, e.g. 0.24 at scale
            // 0.8; the anchor is scaled to 1.2 times the holder.
            markObject.localPosition =markRootObject.localPosition+markRootObject.localRotation*Vector3.forward*0.3f*_count;
            markRootObject.localScale = new Vector3(_count * 1.2f, _count * 1.2f, _count * 1.2f);
        }

        public override void Show()
        {
            // State is recorded even before OnCreate, but OnCreate ends with Hide, which resets it
            // to false.
            State = true;
            if (markObject == null || markRootObject == null)
            {
                return;
            }

            markObject.gameObject.SetActive(true);
            markRootObject.gameObject.SetActive(true);
        }

        public override void Hide()
        {
            State = false;
            if (markObject == null || markRootObject == null)
            {
                return;
            }

            markObject.gameObject.SetActive(false);
            markRootObject.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same prefabs as the base; the two-argument constructor leaves both callbacks null.
    /// </summary>
    public class AnatomyCircleMarkButton0 : AnatomyCircleMark
    {

        public AnatomyCircleMarkButton0(Transform root, HotPointInfo hotPointInfos):base(root,hotPointInfos)
        {
            Root = root;
            actionCreat = null;
            actionClick = null;
            markRootPath = "AnatomyPoint/CircleMarkRoot";
            markButtonPath = "AnatomyPoint/CircleMarkButton";
        }

        public AnatomyCircleMarkButton0(Transform root, HotPointInfo hotPointInfos, System.Action<object, string> action, System.Action<string> clickEvent) : base(root, hotPointInfos)
        {
            // These run after the base constructor, so OnCreate uses the callbacks and paths set
            // here.
            actionCreat = action;
            actionClick = clickEvent;
            markRootPath = "AnatomyPoint/CircleMarkRoot";
            markButtonPath = "AnatomyPoint/CircleMarkButton";
        }
    }
    /// <summary>
    /// Same as Button0, but it loads the prefabs whose paths end in 1.
    /// </summary>
    public class AnatomyCircleMarkButton1 : AnatomyCircleMark
    {

        public AnatomyCircleMarkButton1(Transform root, HotPointInfo hotPointInfos) : base(root, hotPointInfos)
        {
            Root = root;
            actionCreat = null;
            actionClick = null;
            markRootPath = "AnatomyPoint/CircleMarkRoot1";
            markButtonPath = "AnatomyPoint/CircleMarkButton1";
        }

        public AnatomyCircleMarkButton1(Transform root, HotPointInfo hotPointInfos, System.Action<object, string> action, System.Action<string> clickEvent) : base(root, hotPointInfos)
        {
            actionCreat = action;
            actionClick = clickEvent;
            markRootPath = "AnatomyPoint/CircleMarkRoot1";
            markButtonPath = "AnatomyPoint/CircleMarkButton1";
        }
    }
}
