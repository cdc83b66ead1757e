/*
 * Loads an EasyAR image target and turns the tracker's events into pose and visibility updates on
 * the shared AR view model. Start picks how the target is obtained from targetType. The
 * LoadImageTarget coroutine reads the file, builds the target and registers it with ImageTracker,
 * which then calls OnFound, OnTracking, OnLost and OnStop. OnFound shows the object, raises the
 * ARTrackered flag and, on the first find while loading, loads the model from modelPath. Update
 * then runs a single check one second after each find.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SELBETO.Anatomy;
using easyar;

namespace SELBETO
{
    /// <summary>
    /// ImageTarget 追踪的虚拟物体 控制器
    /// </summary>
    public class EasyImageTargetController : MonoBehaviour
    {
        [HideInInspector]
        public bool Tracked;
        /// <summary>
        /// Used as the scale of a target built from an image; SetTargetFromCloud replaces it with
        /// the cloud target's own scale.
        /// </summary>
        public float TargetSize = 0.25f;
        /// <summary>
        /// Sent through ARTrackScale once the model finishes loading while the target is still
        /// tracked.
        /// </summary>
        public float modleSize = 0.25f;
        public string TargetName;
        public string TargetPath;
        public string modelCN;
        public string modelPath;
        /// <summary>
        /// Decides how TargetPath is turned into a URL; values other than Absolute and
        /// StreamingAssets leave the path unchanged.
        /// </summary>
        public PathType Type = PathType.Absolute;
        public EasyImageTrackerBehaviour ImageTracker;
        private Target target;
        public Vector3 offPosition = Vector3.zero;
        public Vector3 offEularAngle = Vector3.zero;
        public Vector3 OffPosition
        {
            set
            {
                this.offPosition = value;
            }
        }
        
        public Vector3 OffEulerAngle
        {
            set
            {
                this.offEularAngle = value;
            }
        }
        

        public TargetType targetType = TargetType.LocalImage;
        /// <summary>
        /// Toggled by SetXFlip; when set, every pose in OnTracking is mirrored on the x axis.
        /// </summary>
        private bool xFlip = false;
        private Image targetImage = null;
        /// <summary>
        /// Armed by OnFound and cleared by OnLost, OnStop or the first Update check; lastTime is
        /// the moment it last changed.
        /// </summary>
        private bool isUpdate = false;
        private float lastTime = 0;
        protected ARViewModel arViewModel;

        public enum TargetType
        {
            LocalImage,
            LocalTargetData,
            Cloud,
        }

        /// <summary>
        /// Reads the file, copies its bytes into an EasyAR buffer, and builds an ImageTarget from
        /// them. With LocalImage the bytes are decoded as a picture; any other type reads them as
        /// target data. The finished target is then handed to ImageTracker. Each exception thrown
        /// here ends the coroutine, which leaves target null.
        /// </summary>
        IEnumerator LoadImageTarget()
        {
            string path = TargetPath;

            // For example, with StreamingAssets and a TargetPath of "a.jpg", the path becomes
            // streamingAssetsPath joined with "a.jpg", with the file header prefixed so that WWW
            // can read it.
            switch (Type)
            {
                case easyar.PathType.Absolute:
                    path = easyar.Utility.AddFileHeader(path);
                    break;
                case easyar.PathType.StreamingAssets:
                    path = easyar.Utility.AddFileHeader(Path.Combine(Application.streamingAssetsPath, path));
                    break;
            }

            WWW www = new WWW(path);
            yield return www;
            // On a read error the coroutine only logs and stops, so no target is built or
            // registered.
            if (!System.String.IsNullOrEmpty(www.error))
            {
                Debug.LogErrorFormat("OpenTarget failed: {0} {1}", www.error, path);
                www.Dispose();
                yield break;
            }

            byte[] data = www.bytes;
            // The EasyAR constructors take a native Buffer rather than a managed array, so the
            // downloaded bytes are copied into one of the same length.
            var buffer = Buffer.create(data.Length);
            var ptr = buffer.data();
            System.Runtime.InteropServices.Marshal.Copy(data, 0, ptr, data.Length);

            Optional<ImageTarget> imageTarget;
            if (targetType == TargetType.LocalImage)
            {
                Optional<easyar.Image> image = ImageHelper.decode(buffer);
                // A decode failure throws here, before the buffer is disposed.
                if (!image.OnSome)
                { throw new System.Exception("decode image failed"); }
                ImageTargetParameters parameters = new ImageTargetParameters();
                parameters.setImage(image.Value);
                parameters.setName(TargetName);
                parameters.setScale(TargetSize);
                parameters.setUid("");
                parameters.setMeta("");
                imageTarget = ImageTarget.createFromParameters(parameters);
                if (!imageTarget.OnSome)
                { throw new System.Exception("set parameters failed"); }
                // The image, buffer and parameters are disposed only after createFromParameters
                // has succeeded.
                image.Value.Dispose();
                buffer.Dispose();
                parameters.Dispose();
            }
            else
            {
                imageTarget = ImageTarget.createFromTargetData(buffer);
                if (!imageTarget.OnSome)
                { throw new System.Exception("set TargetData failed"); }
                buffer.Dispose();
            }

            this.target = imageTarget.Value;

            Destroy(www.texture);
            www.Dispose();
            www = null;
            // 这里是事件监听
            if (ImageTracker != null)
            {
                // Registers this controller with the tracker. The callback keeps the first image
                // of the loaded target. The object is then hidden until OnFound shows it again.
                ImageTracker.LoadImageTarget(this, (_target, status) =>
                {
                    targetImage = (_target as ImageTarget).images()[0];
                });
                gameObject.SetActive(false);
            }
            yield break;
        }

        /// <summary>
        /// Null until the coroutine succeeds or SetTargetFromCloud supplies a target.
        /// </summary>
        public Target Target()
        {
            return target;
        }

        /// <summary>
        /// Read from the transform scale, which SetMatrixOnTransform rewrites on every pose; after
        /// an x flip this value is negative.
        /// </summary>
        public float TargetWidth
        {
            get 
            {
                Vector3 scale = this.transform.localScale;
                return scale.x; 
            }
        }

        public float TargetHeight
        {
            get 
            {
                Vector3 scale = this.transform.localScale;
                return scale.y; 
            }
        }

        /// <summary>
        /// Casts to ImageTarget to read its scale, so a target of another type fails at the scale
        /// call. Start copies the target's name when the type is Cloud.
        /// </summary>
        public void SetTargetFromCloud(Target target)
        {
            this.target = target;
            this.targetType = TargetType.Cloud;
            var b = target as ImageTarget;
            this.TargetSize = b.scale();
        }

        // Use this for initialization
        void Start()
        {
            this.lastTime = Time.time;
            this.arViewModel = ViewModelBinder.Get<ARViewModel>();
            // Both local types load through the coroutine; Cloud loads nothing and only copies the
            // name of a target already set.
            switch (this.targetType)
            {
                case TargetType.LocalImage:
                case TargetType.LocalTargetData:
                    {
                        StartCoroutine(LoadImageTarget());
                    }
                    break;
                case TargetType.Cloud:
                    if (this.target != null)
                    {
                        this.TargetName = this.target.name();
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs once for each OnFound: after more than one second it fires ARTrackerDelayUpdate,
        /// disarms itself, and hides the object if tracking has been lost by then.
        /// </summary>
        private void Update()
        {
            if (isUpdate)
            {
                // Example: found at 10.0 s; the first frame with Time.time above 11.0, such as
                // 11.02, runs the check, and later frames skip it.
                if (Time.time - this.lastTime > 1f)
                {
                    if (this.arViewModel.ARTrackerDelayUpdate != null)
                        this.arViewModel.ARTrackerDelayUpdate(Time.time);
                    isUpdate = false;
                    if (this.arViewModel.ARTrackered.Value == false)
                        gameObject.SetActive(false);
                }
            }
        }

        public void SetXFlip()
        {
            this.xFlip = !this.xFlip;
        }

        /// <summary>
        /// Ignored while ARTrackered is false. Applies the pose, then forwards the world rotation
        /// and position of the first child. The rotation is forwarded only while the model is still
        /// loading, but the position is forwarded on every frame.
        /// </summary>
        public void OnTracking(Matrix4x4 pose)
        {
            if (this.arViewModel.ARTrackered.Value == false)
                return;
            Utility.SetMatrixOnTransform(this.transform, pose);

            if (this.xFlip)
            {
                var scale = this.transform.localScale;
                scale.x = -scale.x;
                this.transform.localScale = scale;
            }

            if (this.arViewModel.IsARLoading.Value && this.arViewModel.ARTrackQuaternion != null)
                this.arViewModel.ARTrackQuaternion(this.transform.GetChild(0).transform.eulerAngles);
            if(this.arViewModel.ARTrackPosition != null)
                this.arViewModel.ARTrackPosition(this.transform.GetChild(0).transform.position);
        }

        /// <summary>
        /// Clears the shared tracked flag, which listeners of ARTrackered react to, and disarms the
        /// one-second check.
        /// </summary>
        public void OnLost()
        {
            Debug.Log("OnLost : " + target.name());
            this.arViewModel.ARTrackered.Value = false;
            isUpdate = false;
            this.lastTime = Time.time;
        }

        /// <summary>
        /// Only disarms the check; unlike OnLost, it leaves ARTrackered unchanged.
        /// </summary>
        public void OnStop()
        {
            isUpdate = false;
            this.lastTime = Time.time;
        }

        /// <summary>
        /// Sets the flag after activating the object, so that listeners see the object already
        /// shown.
        /// </summary>
        public void OnFound()
        {
            isUpdate = true;
            this.lastTime = Time.time;
            Debug.Log("OnFound : " + target.name());
            gameObject.SetActive(true);
            this.arViewModel.ARTrackered.Value = true;

            if (this.TargetPath != null && target != null)
            {
                if (ImageTracker != null)
                {
                    if (this.arViewModel.IsARLoading.Value)
                    {
                        // Cleared before the model loads, so later finds do not start a second
                        // load; modelPath must name an existing directory.
                        this.arViewModel.IsARLoading.Value = false;
                        if (!Directory.Exists(modelPath))
                        {
                            Debug.LogError("zip模型文件不存在：" + modelPath);
                            MessageData<string, System.Action> data = new MessageData<string, System.Action>(modelCN + "模型不见了！", () =>
                            {
                                this.arViewModel.IsARLoading.Value = false;
                            });
                            MonoSingleton<UIManager>.Instance.ShowUIView<MessageBoxWinow>(data);
                            return;
                        }
                        else
                        {
                            // If tracking was lost while the model loaded, the scale callback is
                            // skipped and only the loading flag is cleared.
                            AnatomyManager.Instance.Load(modelPath, () =>
                            {
                                Debug.Log("load android AnatomyManager end " + this.arViewModel.ARTrackered.Value);

                                if (this.arViewModel.ARTrackered.Value)
                                {
                                    if (this.arViewModel.ARTrackScale != null)
                                        this.arViewModel.ARTrackScale(this.modleSize);
                                }
                                this.arViewModel.IsARLoading.Value = false;
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters the target so that the tracker stops sending events to this destroyed
        /// object.
        /// </summary>
        private void OnDestroy()
        {
            if (ImageTracker != null)
            {
                ImageTracker.UnloadImageTarget(this, (target, status) => { });
            }
        }
    }
}
