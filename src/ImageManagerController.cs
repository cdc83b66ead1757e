/*
 * Manages a folder of saved images and their thumbnails, described by a JSON config under the
 * write path. The constructor builds and creates the folder; CreatePanelList reads the config and
 * clones a template panel per entry, wiring each clone's toggle, rename and preview callbacks back
 * here and subscribing its editor, select-all and destroy methods to the shared multicast actions.
 * Deletion takes two steps: ticked panels collect in ImageDeleteList, Delete destroys them and
 * moves their entries to ScreenShotInfoTmpList, and Submit removes those entries from the data,
 * deletes their files and rewrites the config. SaveImage appends a new entry and writes the full
 * image and its thumbnail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELBETO;
using System.IO;

public class ImageManagerController
{
    /// <summary>
    /// Folder holding the images and the config, built from the write path and filePath in the
    /// constructor.
    /// </summary>
    protected string path;
    /// <summary>
    /// Null until a config is parsed or an image is saved; GetInfo, GetSprite, SetImageName and
    /// Submit all read through it.
    /// </summary>
    public ThumbInfoData noteData;
    /// <summary>
    /// Multicast delegates that every created panel subscribes to, so one call reaches all live
    /// panels; Delete unsubscribes removed panels and Clear drops every subscriber.
    /// </summary>
    public Action DisactiveEditorAction;
    public Action ActiveEditorAction;
    public Action<bool> SelectAllAction;
    public Action DestroyAction; //销毁
    Transform imagePanel;

    protected List<ThumbImagePanel> ImageDeleteList = new List<ThumbImagePanel>(); //删除列表
    /// <summary>
    /// Entries whose panels are already destroyed but which are still in noteData and on disk until
    /// Submit runs.
    /// </summary>
    protected List<ThumbInfo> ScreenShotInfoTmpList = new List<ThumbInfo>(); //删除信息数据列表
    /// <summary>
    /// Relative to path; SetConfigFileName replaces it, e.g. "notes" becomes "notes.json".
    /// </summary>
    protected string configPath = ""; //配置文件
    protected string filePath = "";
    protected const string ShotScreenFilePrefix = "Thumb_"; //缩略图前缀
    protected const int ThumbTextureWidth = 384; //缩略图宽（1920的0.2）
    protected const int ThumbTextureHeight = 216; //缩略图高（1080的0.2）

    public ImageManagerController(string _filePath, string _configPath)
    {
        filePath = _filePath;
        configPath = _configPath;
        // Clear runs while no panels exist yet, so here it only empties the lists.
        Clear();
        using (PString pString = new PString())
        {
            path = pString.Add(PathUtil.GetWritePath()).Add(filePath).Value;
            FileUtil.CreateFolder(path);
        }
    }

    /// <summary>
    /// Only changes the name; noteData is not reloaded until CreatePanelList or SaveImage reads the
    /// config again.
    /// </summary>
    public void SetConfigFileName(string _name)
    {
        using (PString pString = new PString(_name))
        {
            pString.Add(".json");
            configPath = pString.Value;
        }
    }

    /// <summary>
    /// T is the concrete type JsonUtility fills. An empty or newly created config returns early and
    /// leaves noteData as it was. _imagePanel is kept as the template that CreatePanel clones
    /// beside itself.
    /// </summary>
    public void CreatePanelList<T>(Transform _imagePanel) where T : ThumbInfoData, new()
    {
        imagePanel = _imagePanel;
        string value = ReadConfig();
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        noteData = JsonUtility.FromJson<T>(value);


        if (noteData == null) return;
        foreach (ThumbInfo info in noteData.ScreenShotInfoList)
        {
            CreatePanel(info);
        }
    }

    /// <summary>
    /// The thumbnail is read from ThumbPath synchronously for each panel, and the clone is only
    /// activated at the end, so the template itself can stay inactive.
    /// </summary>
    protected void CreatePanel(ThumbInfo _info)
    {
        GameObject tempPanel = GameObject.Instantiate(imagePanel.gameObject);

        tempPanel.transform.SetParent(imagePanel.parent);
        tempPanel.transform.localScale = Vector3.one;

        Sprite _thumbSprite = ImageUtil.Byte2Sprite(FileUtil.ReadFileWithByte(_info.ThumbPath));
        ThumbImagePanel panel = new ThumbImagePanel(tempPanel);
        panel.ID = _info.ID;
        panel.ImageName = _info.Name;
        panel.ThumbImage = _thumbSprite;
        // Toggle on queues the panel for deletion, toggle off unqueues it; both calls ignore
        // duplicates and absent panels.
        panel.SelectedButtonAction += _isOn =>
        {
            if (_isOn)
            {
                AddDeleteList(panel);
            }
            else
            {
                RemoveDeleteList(panel);
            }
        };

        // Renames and previews look the entry up again by its captured ID.
        panel.InputEndEditAction += _value =>
        {
            SetImageName(_info.ID, _value);
        };

        panel.PriviewButtonAction += () =>
        {
            ClickThumb(_info.ID);
        };
        // Delete must unsubscribe these same four methods before destroying a panel.
        ActiveEditorAction += panel.ActiveEditor;
        DisactiveEditorAction += panel.DisactiveEditor;
        SelectAllAction += panel.OnSelect;
        DestroyAction += panel.Destroy;

        tempPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 添加删除列表
    /// </summary>
    /// <param name="_panel"></param>
    public void AddDeleteList(ThumbImagePanel _panel)
    {
        // The Contains check keeps each panel at most once even if the toggle reports on twice.
        if (!ImageDeleteList.Contains(_panel))
        {
            ImageDeleteList.Add(_panel);
        }
    }

    /// <summary>
    /// 移除删除列表
    /// </summary>
    /// <param name="_panel"></param>
    public void RemoveDeleteList(ThumbImagePanel _panel)
    {
        if (ImageDeleteList.Contains(_panel))
        {
            bool remove = ImageDeleteList.Remove(_panel);
        }
    }

    /// <summary>
    /// 设置图片名字
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_name"></param>
    public void SetImageName(string _id, string _name)
    {
        // Changes the in-memory entry only; the name reaches disk at the next Submit or SaveImage
        // write.
        ThumbInfo info = noteData.GetInfo(_id);
        if (info == null)
        {
            Debug.LogError(_id + "未找到");
            return;
        }
        info.Name = _name;
    }

    /// <summary>
    /// 删除
    /// </summary>
    public void Delete()
    {
        // Unsubscribing before target.Destroy keeps later editor, select-all or Clear calls from
        // reaching a destroyed panel; the entry is kept for Submit, which does the data and file
        // removal.
        foreach (ThumbImagePanel target in ImageDeleteList)
        {
            ThumbInfo info = noteData.GetInfo(target.ID);

            ActiveEditorAction -= target.ActiveEditor;
            DisactiveEditorAction -= target.DisactiveEditor;
            SelectAllAction -= target.OnSelect;
            DestroyAction -= target.Destroy;
            target.Destroy();

            ScreenShotInfoTmpList.Add(info);
        }
        ImageDeleteList.Clear();
    }

    /// <summary>
    /// DestroyAction removes every subscribed panel before the actions are nulled; clearing
    /// ScreenShotInfoTmpList then discards pending deletions, so nothing reaches the config or
    /// disk.
    /// </summary>
    public void Clear()
    {
        if (DestroyAction != null)
        {
            DestroyAction();
        }
        ActiveEditorAction = null;
        DisactiveEditorAction = null;
        SelectAllAction = null;
        DestroyAction = null;
        Delete();

        ScreenShotInfoTmpList.Clear();
    }

    /// <summary>
    /// 2提交
    /// </summary>
    public virtual void Submit()
    {
        // Entries leave noteData and disk before the data is serialized, so the written config
        // lists only the kept images.
        foreach (ThumbInfo info in ScreenShotInfoTmpList)
        {
            //数据删除
            noteData.Remove(info.ID);

            //文件删除
            bool delete = FileUtil.DeleteFile(info.ThumbPath);
            delete = FileUtil.DeleteFile(info.Path);
        }
        ScreenShotInfoTmpList.Clear();
        ImageDeleteList.Clear();

        string json = JsonUtility.ToJson(noteData);
        WriteConfig(json);
        // Ends edit mode on every panel once the config is written.
        if (DisactiveEditorAction != null)
        {
            DisactiveEditorAction();
        }
    }

    #region 文件

    /// <summary>
    /// 读取配置
    /// </summary>
    /// <returns></returns>
    protected string ReadConfig()
    {
        // Forward slashes become the platform separator, e.g. "a/b" becomes "a\b" on Windows. A
        // missing config is created empty and null is returned, so first use behaves like an empty
        // config.
        string configFullPath = Path.Combine(path, configPath).Replace("/", Path.DirectorySeparatorChar.ToString());
        if (!File.Exists(configFullPath))
        {
            File.Create(configFullPath).Dispose();
            return null;
        }
        else
        {
            return Path.Combine(path, configPath).Replace("/", Path.DirectorySeparatorChar.ToString()).ReadFile();
        }
    }

    protected void WriteConfig(string _cnt)
    {
        FileUtil.Write(Path.Combine(path, configPath).Replace("/", Path.DirectorySeparatorChar.ToString()), _cnt);
    }

    #endregion

    public ThumbInfo GetInfo(string _id)
    {
        return noteData.GetInfo(_id);
    }

    public Sprite GetSprite(string _id)
    {
        // Loads the full image, not the thumbnail, synchronously; _id must exist in noteData.
        return ImageUtil.Byte2Sprite(FileUtil.ReadFileWithByte(noteData.GetInfo(_id).Path));
    }

    /// <summary>
    /// 保存图片
    /// </summary>
    /// <param name="_fileName"></param>
    /// <param name="_texture"></param>
    /// <param name="_action"></param>
    public virtual void SaveImage(string _fileName, Texture2D _texture, Action _action)
    {
        // The non-generic form uses ModelViewData as the data type.
        SaveImage<ModelViewData>(_fileName, _texture, _action);
    }

    public virtual void SaveImage<T>(string _fileName, Texture2D _texture, Action _action) where T : ThumbInfoData, new()
    {
        ThumbInfo info = new ThumbInfo();
        // The ID is both the entry key and the file name: an ID X gives files X and Thumb_X inside
        // path, both without an extension.
        info.ID = Util.CreateIDByTime();

        string _path = Path.Combine(path, info.ID);
        string _thumbPath = Path.Combine(path, ShotScreenFilePrefix + info.ID);
        info.Name = _fileName;
        info.Path = _path;
        info.ThumbPath = _thumbPath;
        info.Time = DateTime.Now.ToString();
        T data = default(T);
        string value = ReadConfig();
        // An empty config starts a new list, so a noteData left from another config is not
        // written into it.
        if (string.IsNullOrEmpty(value) || value == null)
        {
            data = new T();
        }
        else if (noteData is T)
        {
            // The loaded list keeps the names edited since it was read.
            data = (T)noteData;
        }
        else
        {
            // The config is reread when noteData is not loaded yet, so saving works before any
            // panel list was built.
            data = JsonUtility.FromJson<T>(value);
        }

        // The whole list including the new entry is written before the image bytes; noteData is
        // replaced only after _action runs, so _action still sees the previous noteData.
        if (data != null)
        {
            data.Add(info);
            string json = JsonUtility.ToJson(data);
            WriteConfig(json);
            // Scaled by 0.2, the same ratio as the thumbnail width and height constants; both
            // files are stored as JPG bytes.
            Texture2D thumb = _texture.ScaleTexture(0.2f);
            FileUtil.WriteBytes(_path, _texture.TextureToJPG());
            bool wirte = FileUtil.WriteBytes(_thumbPath, thumb.TextureToJPG());
            if (_action != null)
            {
                _action();
            }
            noteData = data;
        }
        else
        {
            Debug.LogError("noteData为null");
        }

    }

    /// <summary>
    /// Hands the full-size sprite, not the thumbnail, to ImageShowWinow as its UI data.
    /// </summary>
    protected virtual void ClickThumb(string _id)
    {
        Sprite sprite = GetSprite(_id);
        MonoSingleton<UIManager>.Instance.ShowUIView<ImageShowWinow>(sprite);

    }
}
