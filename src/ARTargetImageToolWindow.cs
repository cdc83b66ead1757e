/*
 * Drives a panel that pairs a model folder with a target image and tunes the model's scale,
 * position and rotation against that image. LoadModle picks a folder through a dialog, loads the
 * model, then loads the PNG named after the folder; LoadImage puts that picture on the button and
 * the optional quad. Slider handlers map 0..1 slider values to world values, keep them per axis,
 * pass them to ARTargetModelMgr and echo them into the fields, while the fields and the manager's
 * callbacks move the sliders back. ButtonSave writes the result and needs a model loaded first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELBETO;
using SELBETO.Anatomy;
using System.IO;
using UnityEngine.UI;

public class ARTargetImageToolWindow : MonoBehaviour
{
    /// <summary>
    /// Optional quad that shows the loaded image; when it is assigned, LoadImage swaps its texture
    /// and scales it to the image's aspect ratio.
    /// </summary>
    public MeshRenderer targetImageQuadMat;

    private ARTargetModelMgr arTargetModelMgr;
    private ARTargetImageInfoMgr arTargetInfo;

    /// <summary>
    /// Last path returned by the model dialog; choosing the same file again is ignored.
    /// </summary>
    private string lastPath;
    private Image buttonTarget;
    private Text imageName;
    private Slider scaleSlider;
    private InputField scaleInputField;
    private Slider posXSlider;
    private InputField posXInputField;
    private Slider posYSlider;
    private InputField posYInputField;
    private Slider posZSlider;
    private InputField posZInputField;
    private Slider rotXSlider;
    private InputField rotXInputField;
    private Slider rotYSlider;
    private InputField rotYInputField;
    private Slider rotZSlider;
    private InputField rotZInputField;

    // 定义位置范围
    private const float postionLimit = 1f;
    // 定义旋转范围
    private const float rotationLimit = 180;

    /// <summary>
    /// Directory of the chosen model file; ButtonSave reads config.json from it and uses its last
    /// segment as the model name.
    /// </summary>
    private string modelPath;
    private string modelName;

    /// <summary>
    /// Position and rotation are kept per axis, so each axis slider replaces only its own component
    /// before the whole vector goes to the manager.
    /// </summary>
    private Vector3 postion = Vector3.zero;
    private Vector3 eularAngle = Vector3.zero;

    /// <summary>
    /// Last texture loaded by LoadImage; ButtonSave saves it.
    /// </summary>
    private Texture2D img;

    /// <summary>
    /// Every child path below must exist under this GameObject, since each lookup result is used
    /// directly; the managers are created first so their callbacks can be assigned.
    /// </summary>
    void Start()
    {
        arTargetModelMgr = new ARTargetModelMgr();
        arTargetInfo = new ARTargetImageInfoMgr();

        buttonTarget = Util.FindChildTrans(this.gameObject, "LoadImgButton/Image").GetComponent<Image>();
        imageName = Util.FindChildTrans(this.gameObject, "ImageName/Name").GetComponent<Text>();

        scaleSlider = Util.FindChildTrans(this.gameObject, "SetScale/Slider").GetComponent<Slider>();
        scaleInputField = Util.FindChildTrans(this.gameObject, "SetScale/InputField").GetComponent<InputField>();
        posXSlider = Util.FindChildTrans(this.gameObject, "SetPostion/X/Slider").GetComponent<Slider>();
        posXInputField = Util.FindChildTrans(this.gameObject, "SetPostion/X/InputField").GetComponent<InputField>();
        posYSlider = Util.FindChildTrans(this.gameObject, "SetPostion/Y/Slider").GetComponent<Slider>();
        posYInputField = Util.FindChildTrans(this.gameObject, "SetPostion/Y/InputField").GetComponent<InputField>();
        posZSlider = Util.FindChildTrans(this.gameObject, "SetPostion/Z/Slider").GetComponent<Slider>();
        posZInputField = Util.FindChildTrans(this.gameObject, "SetPostion/Z/InputField").GetComponent<InputField>();
        rotXSlider = Util.FindChildTrans(this.gameObject, "SetRotate/X/Slider").GetComponent<Slider>();
        rotXInputField = Util.FindChildTrans(this.gameObject, "SetRotate/X/InputField").GetComponent<InputField>();
        rotYSlider = Util.FindChildTrans(this.gameObject, "SetRotate/Y/Slider").GetComponent<Slider>();
        rotYInputField = Util.FindChildTrans(this.gameObject, "SetRotate/Y/InputField").GetComponent<InputField>();
        rotZSlider = Util.FindChildTrans(this.gameObject, "SetRotate/Z/Slider").GetComponent<Slider>();
        rotZInputField = Util.FindChildTrans(this.gameObject, "SetRotate/Z/InputField").GetComponent<InputField>();

        // The manager reports scale, position and rotation back through these, so values it sets
        // show up on the sliders and fields.
        arTargetModelMgr.scaleAction = SetScaleSliderValue;
        arTargetModelMgr.positionAction = SetPostionSliderValue;
        arTargetModelMgr.rotationAction = SetRotationSliderValue;

        // Typed scale goes on the slider at ten times its value, matching SetScale's division by
        // 10; float.Parse throws on text that is not a number, so the slider then stays put.
        scaleInputField.onEndEdit.AddListener((string p) => 
        {
            float v = float.Parse(p);

            scaleSlider.value = v * 10;
        });

        posXInputField.onEndEdit.AddListener((string p) =>
        {
            float v = float.Parse(p);

            // Maps the typed position into 0..1 over -0.5..0.5, e.g. 0.25 gives (0.25 + 0.5) / 1 =
            // 0.75.
            posXSlider.value = GetSliderBySize(v, -postionLimit / 2, postionLimit / 2);
        });

        posYInputField.onEndEdit.AddListener((string p) =>
        {
            float v = float.Parse(p);

            posYSlider.value = GetSliderBySize(v, -postionLimit / 2, postionLimit / 2);
        });

        posZInputField.onEndEdit.AddListener((string p) =>
        {
            float v = float.Parse(p);

            posZSlider.value = GetSliderBySize(v, -postionLimit / 2, postionLimit / 2);
        });

        rotXInputField.onEndEdit.AddListener((string p) =>
        {
            float v = float.Parse(p);

            // Rotation spans -90..90 degrees, e.g. 45 gives (45 + 90) / 180 = 0.75.
            rotXSlider.value = GetSliderBySize(v, -rotationLimit / 2, rotationLimit / 2);
        });

        rotYInputField.onEndEdit.AddListener((string p) =>
        {
            float v = float.Parse(p);

            rotYSlider.value = GetSliderBySize(v, -rotationLimit / 2, rotationLimit / 2);
        });

        rotZInputField.onEndEdit.AddListener((string p) =>
        {
            float v = float.Parse(p);

            rotZSlider.value = GetSliderBySize(v, -rotationLimit / 2, rotationLimit / 2);
        });
    }

    public void LoadModle()
    {
        string path = DialogUtil.Open("请选择资源配置文件");

        // The same file as last time does nothing, so the model is not reloaded.
        if (lastPath == path)
        {
            return;
        }

        lastPath = path;

        //检查路径是否为空
        if (!string.IsNullOrEmpty(path))
        {
            path = path.Replace("\\", "/");
            // Keeps only the directory of the chosen file; backslashes are turned into forward
            // slashes first so one separator handles both.
            path = path.Substring(0, path.LastIndexOf("/"));
            Debug.Log(path);

            modelPath = path;

            // The callback runs after the model load, clears the manager and then loads the image
            // named after the folder.
            ARAnatomyManager.LoadModle(MonoSingleton<AnatomyManager>.Instance, path, () => 
            {
                arTargetModelMgr.Clear();

                string[] n = path.Split('/');
                // E.g. folder .../Models/Heart gives .../Models/Heart/Heart.png.
                string m = n[n.Length - 1] + ".png";

                LoadTexture(path + "/" + m);
            });
        }
    }

	// 加载图片
	public void LoadTexture(string path = null)
	{
        // Only a given path is trimmed; a null or empty one falls through to the picture dialog
        // below.
        if (path != null)
        {
            path = path.Trim();
        }

        if(!string.IsNullOrEmpty(path))
        {
            // A given path that names no file loads nothing, and the method returns either way
            // instead of opening the dialog.
            if (File.Exists(path))
            {
                if (imageName != null)
                {
                    imageName.text = ImageName(path);
                }

                StartCoroutine(LoadImage(path));
            }

            return;
        }

		string localPath = DialogUtil.Open("选择图片路径");

        if (imageName != null)
        {
            imageName.text = ImageName(localPath);
        }

        Coroutine a = StartCoroutine(LoadImage(localPath));
    }

    private IEnumerator LoadImage(string path)
    {
        WWW www = new WWW(path);

        yield return www;

        if (www.isDone)
        {
            // On error nothing is updated, so the previous image and img stay in place.
            if (www.error == null)
            {
                img = www.texture;
                // The sprite covers the whole texture with its pivot at the bottom-left corner.
                Sprite s = Sprite.Create(
                    img,
                    new Rect(0, 0, img.width, img.height),
                    new Vector2(0, 0)
                    );

                buttonTarget.sprite = s;

                if(targetImageQuadMat != null)
                {
                    targetImageQuadMat.material.mainTexture = img;
                    // Width stays 1 and height becomes the aspect ratio, e.g. a 1024x512 image
                    // gives a Y scale of 0.5; the float cast avoids integer division, which would
                    // give 0.
                    targetImageQuadMat.transform.localScale = new Vector3(1, (float)img.height / img.width, 1f);
                }
            }
        }

        // Disposed whether the load succeeded or failed.
        www.Dispose();
    }

    /// <summary>
    /// Returns the text after the last slash once backslashes are mapped, e.g. C:\img\a.png gives
    /// a.png; with no slash at all the whole string comes back.
    /// </summary>
    private string ImageName(string _path)
    {
        _path = _path.Replace("\\", "/");
        _path = _path.Substring(_path.LastIndexOf("/") + 1, _path.Length - _path.LastIndexOf("/") - 1);
        Debug.Log(_path);

        return _path;

    }

    public void ButtonAuto()
    {
        // Sends the "ShowRoomView" message to the camera first, then lets the manager place the
        // model itself.
        CameraManage.Instance.ExcuteMessage("ShowRoomView");

        arTargetModelMgr.AutoSet();
    }

    public void ButtonSave()
    {
        // Needs modelPath from LoadModle: the folder's last segment becomes the model name, and
        // config.json inside it supplies NameCN through BundleInfoData.
        modelName = ImageName(modelPath);

        var config = SimpleContext.Get<IFileOperation>().
            ReadFile(modelPath + "/config.json");

        BundleInfoData info = JsonUtility.FromJson<BundleInfoData>(config);

        // The stored image name is the file name shown in the panel, not a full path.
        arTargetInfo.SaveARConfigInfo(modelPath, imageName.text, modelName, info.NameCN, arTargetModelMgr.ModeTran);

        arTargetInfo.SaveTexture(img);
    }

    // 设置模型和靶标的大小
    public void SetScale(Slider _value)
    {
        // The slider holds ten times the scale, e.g. slider 5 gives scale 0.5.
        float v = _value.value / 10;

        arTargetModelMgr.SetScale(v);
        scaleInputField.text = v.ToString();
    }
    
    // 设置模型的位置 靶标固定
    public void SetPostionX(Slider _value)
    {
        // Slider 0..1 maps to -0.5..0.5, e.g. 0.75 gives 0.75 * 1 - 0.5 = 0.25.
        float value = GetValueBySlider(_value.value, -postionLimit / 2, postionLimit / 2);

        postion = new Vector3(value, postion.y, postion.z);
        arTargetModelMgr.SetPostion(postion);

        posXInputField.text = value.ToString();
    }
    
    // 设置模型的位置 靶标固定
    public void SetPostionY(Slider _value)
    {
        float value = GetValueBySlider(_value.value, -postionLimit / 2, postionLimit / 2);

        postion = new Vector3(postion.x, value, postion.z);
        arTargetModelMgr.SetPostion(postion);

        posYInputField.text = value.ToString();
    }

    // 设置模型的位置 靶标固定
    public void SetPostionZ(Slider _value)
    {
        float value = GetValueBySlider(_value.value, -postionLimit / 2, postionLimit / 2);

        postion = new Vector3(postion.x, postion.y, value);
        arTargetModelMgr.SetPostion(postion);

        posZInputField.text = value.ToString();
    }

    // 设置模型的旋转
    public void SetRotationX(Slider _value)
    {
        // Slider 0..1 maps to -90..90 degrees, e.g. 0.25 gives 0.25 * 180 - 90 = -45.
        float value = GetValueBySlider(_value.value, -rotationLimit / 2, rotationLimit / 2);

        eularAngle = new Vector3(value, eularAngle.y, eularAngle.z);
        arTargetModelMgr.SetRotate(eularAngle);

        rotXInputField.text = value.ToString();
    }

    // 设置模型的旋转
    public void SetRotationY(Slider _value)
    {
        float value = GetValueBySlider(_value.value, -rotationLimit / 2, rotationLimit / 2);

        eularAngle = new Vector3(eularAngle.x, value, eularAngle.z);
        arTargetModelMgr.SetRotate(eularAngle);

        rotYInputField.text = value.ToString();
    }

    // 设置模型的旋转
    public void SetRotationZ(Slider _value)
    {
        float value = GetValueBySlider(_value.value, -rotationLimit / 2, rotationLimit / 2);

        eularAngle = new Vector3(eularAngle.x, eularAngle.y, value);
        arTargetModelMgr.SetRotate(eularAngle);

        rotZInputField.text = value.ToString();
    }

    // 根据滑动值获取具体的值
    private float GetValueBySlider(float _sliderValue, float min = 0f, float max = 1f)
    {
        // Linear map from the 0..1 slider range onto min..max; GetSliderBySize is its inverse.
        return _sliderValue * (max - min) + min;
    }

    // 根据具体的值返回滑动值
    private float GetSliderBySize(float _value, float min = 0f, float max = 1f)
    {
        // Inverse of GetValueBySlider; a value outside min..max yields a result outside 0..1.
        return (_value - min) / (max - min);
    }

    // 设置大小滑动条滑动位置
    private void SetScaleSliderValue(float _value)
    {
        // Called by the manager; mirrors SetScale by storing ten times the scale on the slider.
        scaleSlider.value = 10 * _value;
        scaleInputField.text = _value.ToString();
    }

    // 设置位置滑动条滑动位置
    private void SetPostionSliderValue(Vector3 _value)
    {
        // Each axis the manager reports is converted back to slider units, while the field gets
        // the raw value.
        posXSlider.value = GetSliderBySize(_value.x, -postionLimit / 2, postionLimit / 2);
        posXInputField.text = _value.x.ToString();

        posYSlider.value = GetSliderBySize(_value.y, -postionLimit / 2, postionLimit / 2);
        posYInputField.text = _value.y.ToString();

        posZSlider.value = GetSliderBySize(_value.z, -postionLimit / 2, postionLimit / 2);
        posZInputField.text = _value.z.ToString();
    }

    // 设置旋转滑动条滑动位置
    private void SetRotationSliderValue(Vector3 _value)
    {
        // Same conversion as for position, over -90..90 degrees.
        rotXSlider.value = GetSliderBySize(_value.x, -rotationLimit / 2, rotationLimit / 2);
        rotXInputField.text = _value.x.ToString();

        rotYSlider.value = GetSliderBySize(_value.y, -rotationLimit / 2, rotationLimit / 2);
        rotYInputField.text = _value.y.ToString();

        rotZSlider.value = GetSliderBySize(_value.z, -rotationLimit / 2, rotationLimit / 2);
        rotZInputField.text = _value.z.ToString();
    }
}
