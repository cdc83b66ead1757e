/*
 * Saves and restores view states alongside screenshots, on top of ImageManagerController.
 * SaveImage takes the current view state from ShowObjectManager and appends a ThumbInfo and a
 * ViewData to the ModelViewData config at matching positions. It then writes the config and two
 * JPG files and adds a panel. ClickThumb finds a thumbnail's position by ID and applies the
 * ViewData at that same position. Submit deletes the screenshots queued in ScreenShotInfoTmpList
 * from the data and from disk, then writes the config.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

namespace SELBETO
{
    /// <summary>
    /// 模型图像管理器
    /// </summary>  
    public class ModelViewManager : ImageManagerController
    {
        public ModelViewManager(string _filePath, string _configPath) : base(_filePath, _configPath)
        {
        }

        /// <summary>
        /// 提交
        /// </summary>
        public override void Submit()
        {
            // Submit relies on noteData being a ModelViewData; the as-cast gives null for any
            // other type.
            ModelViewData modelData = noteData as ModelViewData;
            //删除
            int index;
            // For each queued deletion, the thumbnail's position in ScreenShotInfoList is found by
            // ID, because ViewDataList runs parallel to it and the view entry must go from that
            // same position.
            foreach (var deleteThumbInfo in ScreenShotInfoTmpList)
            {
                index = -1;
                //遍历找出具体的标记列表
                for (int i = 0; i < modelData.ScreenShotInfoList.Count; ++i)
                {
                    if (modelData.ScreenShotInfoList[i].ID == deleteThumbInfo.ID)
                    {
                        index = i;
                        break;
                    }
                }
                // The position is read before the screenshot entry is removed, so it still matches
                // ViewDataList.
                modelData.Remove(deleteThumbInfo.ID);
                modelData.RemoveViewData(modelData.ViewDataList[index]);
                //删除相关文件
                bool bRes = FileUtil.DeleteFile(deleteThumbInfo.ThumbPath);
                bool bRes1 = FileUtil.DeleteFile(deleteThumbInfo.Path);
            }
            // Both pending lists are cleared only after every deletion has run, and the config is
            // then serialized from noteData, the same object as modelData.
            ScreenShotInfoTmpList.Clear();
            ImageDeleteList.Clear();

            string jsonStr = "";
            jsonStr = JsonUtility.ToJson(this.noteData);
            WriteConfig(jsonStr);
            // DisactiveEditorAction, when set, runs only after the config has been written.
            if (DisactiveEditorAction != null)
            {
                DisactiveEditorAction();
            }
        }
        /// <summary>
        /// 标记截图列表按钮被点击
        /// </summary>
        /// <param name="_id"></param>
        protected override void ClickThumb(string _id)
        {
            ModelViewData modelData = this.noteData as ModelViewData;
            ViewData viewData = null;
            //找到显示的对象
            for (int i = 0; i < modelData.ScreenShotInfoList.Count; ++i)
            {
                if (modelData.ScreenShotInfoList[i].ID == _id)
                {
                    viewData = modelData.ViewDataList[i];
                    break;
                }
            }
            if (viewData != null)
            {
                //显示        
                ShowObjectManager.Instance.SetViewState(viewData);
            }
        }
        /// <summary>
        /// 保存截图
        /// </summary>
        /// <param name="_fileName">名字</param>
        /// <param name="_texture">图片</param>
        public override void SaveImage(string _fileName, Texture2D _texture, Action _action)
        {
            ThumbInfo thumnInfo = new ThumbInfo();
            ViewData _viewData = new ViewData();
            // The time-based ID names both files: the full image goes to path/ID and the scaled
            // thumbnail to path/prefix+ID.
            thumnInfo.ID = Util.CreateIDByTime();
            //保存信息
            string filePath = Path.Combine(path, thumnInfo.ID);
            string filePath1 = Path.Combine(path, ShotScreenFilePrefix + thumnInfo.ID);

            thumnInfo.Name = _fileName;
            thumnInfo.Path = filePath;
            thumnInfo.ThumbPath = filePath1;
            thumnInfo.Time = DateTime.Now.ToString();

            // The newly constructed ViewData is replaced by the current state from
            // ShowObjectManager.
            _viewData = ShowObjectManager.Instance.GetCurrentViewData();

            //先读取，如果第一次记录，创建一个ConfigObj，再写入
            ModelViewData modelData = null;
            // The list loaded from this config is kept, with the names edited since; the config is
            // read from disk only when none is loaded, and it is created when no snapshot has been
            // saved yet.
            string str = ReadConfig();
            if (string.IsNullOrEmpty(str) || null == str)
            {
                modelData = new ModelViewData();
            }
            else if (noteData is ModelViewData)
                modelData = noteData as ModelViewData;
            else
                modelData = JsonUtility.FromJson<ModelViewData>(str);

            if (modelData != null)
            {
                // The thumbnail and view entries are appended together so they stay at the same
                // position, which ClickThumb and Submit rely on.
                modelData.Add(thumnInfo);
                modelData.AddViewData(_viewData);

                string jsonData = JsonUtility.ToJson(modelData);
                WriteConfig(jsonData);

                //保存两张图片
                Texture2D thumbTex = ImageUtil.ScaleTexture(_texture, ThumbTextureWidth, ThumbTextureHeight);

                // The config is written before the images, and the image write results are not
                // checked.
                bool isRes = FileUtil.WriteBytes(filePath, ImageUtil.TextureToJPG(_texture));
                bool isRes1 = FileUtil.WriteBytes(filePath1, ImageUtil.TextureToJPG(thumbTex));
                // After the files are written, the callback runs and noteData is pointed at the
                // updated data, so later saves and Submit use it without re-reading the file.
                if (null != _action)
                {
                    _action.Invoke();
                }
                //配置文件更新     
                noteData = modelData;
                this.CreatePanel(thumnInfo);
            }
            else
            {
                Debug.LogError("数据为null，请检查");
            }
        }
    }
}
