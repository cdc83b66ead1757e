/*
 * Builds one marker per HotPointInfo: a root prefab placed at the point and aimed along its
 * forward vector, and a point prefab inside an empty holder offset along that vector. OnUpdate has
 * to be called each frame to turn each holder toward the main camera, scale it by its clamped
 * camera distance, slide it along the root's axis and stretch the root to match. The point's
 * ObjectTriggerEvent callbacks enlarge it on hover and press, and on release they set it as the
 * anatomy view model's selected object. Clear destroys both sets of objects and empties the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;

namespace SELBETO
{

public class MarkPointCircleButton : MarkPointBase
{
    private Transform mainCamTrans;
    private Camera mainCam;
    private GameObject markObject;
    private GameObject markRootObject;
    private float offset = 0.1f;
    /// <summary>
    /// markObjects and markRootObjects are filled together in OnCreate, so index i in each refers
    /// to the same hot point, and OnUpdate relies on this.
    /// </summary>
    private SimpleList<Transform> markObjects= new SimpleList<Transform>();
    private SimpleList<Transform> markRootObjects = new SimpleList<Transform>();
    private SimpleList<Vector3> markObjectsForward= new SimpleList<Vector3>();
    private SimpleList<Vector3> markObjectsPosition = new SimpleList<Vector3>();
    private AnatomyViewModel anatomyVM;
    public MarkPointCircleButton(Transform _root, List<HotPointInfo> hotPointInfos) : base(_root, hotPointInfos)
    {
        // This assignment happens after OnCreate has already run inside the base constructor.
        this.mainCam = Camera.main;
        mainCamTrans = mainCam.transform;
    }
   
    public override void Clear()
    {
        for (int i = 0; i < markObjects.Count; i++)
        {
            GameObject.Destroy(markObjects[i].gameObject);
        }
        for (int i = 0; i < markRootObjects.Count; i++)
        {
            GameObject.Destroy(markRootObjects[i].gameObject);
        }
        markObjects.Clear();
        markRootObjects.Clear();
        markObjectsForward.Clear();
        markObjectsPosition.Clear();
        AsyncOperation operation = Resources.UnloadUnusedAssets();

        System.GC.Collect();
    }

    public override void OnUpdate()
    {
        for (int i = 0; i < markObjects.Count; i++)
        {
            markObjects[i].LookAt(mainCam.transform);

            float d = Vector3.Distance(markObjects[i].position, mainCamTrans.position);

            // The distance is clamped to 0.1–0.9 and used as a uniform scale; for example, 2.5
            // becomes 0.9 and 0.05 becomes 0.1.
            d = Mathf.Clamp(d, 0.1f, 0.9f);
            Vector3 scale = new Vector3(d, d, d);
            markObjects[i].localScale = scale;

            Vector3 temp = markRootObjects[i].forward;

            // The holder sits 0.8 × d along the root's local forward from the root position; for
            // example, d = 0.5 places it 0.4 units out.
            markObjects[i].localPosition =
                 markRootObjects[i].localPosition + (markRootObjects[i].localRotation * Vector3.forward) * 0.8f * d;


           // The root is kept thin in x and y and stretched along z by d × 40, so its length
           // follows the holder's distance.
           markRootObjects[i].localScale = new Vector3(0.008f, 0.008f, d*40);
        }


    }

    protected override void OnCreate()
    {
        anatomyVM = ViewModelBinder.Get<AnatomyViewModel>();
        foreach (var hotPointInfo in hotPointInfos)
        {
            // Style selects a "<Style>_Root" and "<Style>_Point" prefab pair under the Resources
            // folder.
            string firstPath = "Prefab/Anatomy/HotPoint/"+ hotPointInfo.Style + "_Root";
            string childPath = "Prefab/Anatomy/HotPoint/" + hotPointInfo.Style +"_Point";
            markRootObject = Resources.Load<GameObject>(firstPath);
            markObject = Resources.Load<GameObject>(childPath);
            GameObject markRoot = GameObject.Instantiate(markRootObject);
            GameObject firstPos = new GameObject();
            GameObject markChild = GameObject.Instantiate(markObject);

            markChild.transform.parent = firstPos.transform;
            markChild.transform.localEulerAngles = Vector3.zero;
            markChild.transform.localPosition = Vector3.zero;
            ObjectTriggerEvent objectEvent = markChild.AddComponent<ObjectTriggerEvent>();
            // Naming the child by Id means the object stored in currentSelectObject carries the
            // hot point's Id.
            markChild.name = hotPointInfo.Id;

            firstPos.transform.parent = root;
            markRoot.transform.parent = root;

            // Multiplying by Quaternion.identity leaves the vector unchanged, so the holder starts
            // half the Forward vector from Position; for example, Position (0,1,0) and Forward
            // (0,0,2) give (0,1,1).
            Vector3 d =
              Quaternion.identity *( Util.StringToVector3(hotPointInfo.Forward) * 0.5f);

            firstPos.transform.localPosition = Util.StringToVector3(hotPointInfo.Position) + d;
            // Forward is applied as a world-space direction, while Position is local to root.
            markRoot.transform.forward = Util.StringToVector3(hotPointInfo.Forward);
             markRoot.transform.localPosition = Util.StringToVector3(hotPointInfo.Position);
            markRoot.transform.localScale=new Vector3(40, 40, 40);

            markObjects.Add(firstPos.transform);
            markRootObjects.Add(markRoot.transform);
            markObjectsForward.Add(Util.StringToVector3(hotPointInfo.Forward));
            markObjectsPosition.Add(Util.StringToVector3(hotPointInfo.Position));

            // Assigning with "=" sets the only handler on this new component, and each lambda
            // captures the markChild from its own loop iteration.
            objectEvent.OnEnter = (obj) =>
              {
                  markChild.transform.localScale =Vector3.one*1.2f;
            };
            objectEvent.OnClickDown = (obj) =>
            {
                markChild.transform.localScale = Vector3.one * 1.5f;
            };
            objectEvent.OnClickUp = (obj) =>
            {
               
                anatomyVM.currentSelectObject.Value = markChild;
                markChild.transform.localScale = Vector3.one * 1.2f;
            };
            objectEvent.OnExit = (obj) =>
            {
                markChild.transform.localScale = Vector3.one;
            };



        }
    }

  
}

}
