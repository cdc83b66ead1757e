/*
 * Places the currently loaded anatomy model onto the AR image target and fits it there. The
 * constructor looks up the scene object named ARImageTarget. ModeTran lazily takes the first child
 * of the current model's root and caches it until Clear destroys it. AutoSet reparents that model
 * and derives scale, rotation and position from its renderers. It hands each value to the matching
 * callback before applying it through SetScale, SetRotate and SetPostion, so listeners see the
 * same numbers the model gets.
 */
using SELBETO.Anatomy;
using UnityEngine;
using System;

namespace SELBETO
{
    public class ARTargetModelMgr
    {
        /// <summary>
        /// 缩放 回调
        /// </summary>
        public Action<float> scaleAction;
        /// <summary>
        /// 位移 回调
        /// </summary>
        public Action<Vector3> positionAction;
        /// <summary>
        /// 旋转 回调
        /// </summary>
        public Action<Vector3> rotationAction;

        private Transform ARImageTarget;
        private GameObject root;
        private Transform modelTrans;
        private Transform lastModelTrans;

        public ARTargetModelMgr()
        {
            ARImageTarget = GameObject.Find("ARImageTarget").transform;
        }

        public Transform ModeTran
        {
            get
            {
                // Unity's null check also treats a destroyed object as null, so a model destroyed
                // elsewhere is fetched again from the root.
                if (modelTrans == null)
                {
                    if (root == null)
                    {
                        root = AnatomyManager.Instance.CurrentModelControl.Root;
                    }
                    modelTrans = root.transform.GetChild(0);
                    lastModelTrans = modelTrans;
                }
                return modelTrans;
            }
        }

        /// <summary>
        /// 当缩放到看不到时再归类至位置原始
        /// 通过重力最后确定位置
        /// </summary>
        public void AutoSet()
        {
            // Reparenting and zeroing first means the world-space measurements below reflect the
            // model at the target's origin with no local rotation.
            ModeTran.SetParent(ARImageTarget);
            ModeTran.localEulerAngles = Vector3.zero;
            ModeTran.localPosition = Vector3.zero;

            // 计算包围盒属性
            MeshRenderer[] render = ModeTran.GetComponentsInChildren<MeshRenderer>();
            SkinnedMeshRenderer[] skinnedMeshRenderers = ModeTran.GetComponentsInChildren<SkinnedMeshRenderer>();
            var dis = 0.1f;
            Vector3 pos = Vector3.zero;

            // 野蛮的获取
            #region 暴力获取
            for (int i = 0; i < render.Length; i += 1)
            {
                // 计算距离
                float _dis = Vector2.Distance(Vector2.zero, render[i].transform.position);
                // Converting the world position to Vector2 drops z, so this is the renderer's
                // distance from the world origin in the x-y plane. Only values above the 0.1 floor
                // replace the current maximum.
                if (_dis > dis)
                {
                    dis = _dis;
                    pos = render[i].transform.position;
                }
            }
            for (int i = 0; i < skinnedMeshRenderers.Length; i += 1)
            {
                float _dis = Vector2.Distance(Vector2.zero, skinnedMeshRenderers[i].transform.position);
                if (_dis > dis)
                {
                    dis = _dis;
                    pos = skinnedMeshRenderers[i].transform.position;
                }
            }

            // Worked example: a farthest renderer at world (0.3, 0.4, z) gives 0.5, which is
            // doubled to 1.0, so scale is 1.5. If no renderer lies beyond 0.1, the floor gives 0.2
            // and scale 7.5.
            dis *= 2;

            var scale = 1.5f / dis;
            if (scaleAction != null)
            {
                scaleAction(scale);
            }
            SetScale(scale);

            var rota = new Vector3(90.0f, 180.0f, 180.0f);
            if (rotationAction != null)
            {
                rotationAction(rota);
            }
            SetRotate(rota);

            // This second pass runs after scaling and rotating. It finds the renderer farthest
            // from the world origin along z alone and remembers its bounds height. If no renderer
            // is beyond 0.1, dist stays 0.1 and boundsSizeY stays 0.
            var dist = 0.1f;
            var boundsSizeY = 0f;

            for (int i = 0; i < render.Length; i += 1)
            {
                // 计算距离
                var rendePos = render[i].transform.position;
                var _dis = Vector3.Distance(Vector3.zero, new Vector3(0, 0, rendePos.z));
                if (_dis > dist)
                {
                    dist = _dis;
                    boundsSizeY = render[i].bounds.size.y;
                }
            }

            for (int i = 0; i < skinnedMeshRenderers.Length; i += 1)
            {
                var rendePos = skinnedMeshRenderers[i].transform.position;

                var _dis = Vector3.Distance(Vector3.zero, new Vector3(0, 0, rendePos.z));
                if (_dis > dist)
                {
                    dist = _dis;
                    boundsSizeY = skinnedMeshRenderers[i].bounds.size.y;
                }
            }
            #endregion

            // The model is pushed back along z by its farthest depth plus the height of that
            // renderer, both already measured at the new scale.
            Vector3 postion = new Vector3(0f, 0.11f, -(dist + boundsSizeY));

            if (positionAction != null)
            {
                positionAction(postion);
            }

            SetPostion(postion);
        }

        public void SetPostion(Vector3 _value)
        {
            ModeTran.localPosition = _value;
        }

        public void SetRotate(Vector3 _value)
        {
            ModeTran.localEulerAngles = _value;
        }

        public void SetScale(float _value)
        {
            ModeTran.localScale = Vector3.one * _value;
        }

        public void Clear()
        {
            // Does nothing until a model has been fetched. Clearing root makes the next ModeTran
            // access read the current model again.
            if (modelTrans != null)
            {
                UnityEngine.Object.Destroy(modelTrans.gameObject);
                modelTrans = null;
                root = null;
            }
        }
    }
}
