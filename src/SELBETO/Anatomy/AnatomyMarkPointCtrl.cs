/*
 * Builds anatomy hot point marks and toggles their highlight. Initialize creates one circle mark
 * per hot point info and attaches it to the transform of the model view whose ID matches. The
 * Style value picks the subclass. Creation callbacks record each mark's MeshRenderer in dicMRender
 * by hot point id. Click callbacks then highlight a mark either by swapping in a glow material or
 * by swapping in a PNG texture. The original material or texture is saved in lastMatList or
 * lastTextList so ClearMarkEffect can restore it. A ClickObject event with a null object clears
 * every highlight.
 */
namespace SELBETO.Anatomy
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    public class AnatomyMarkPointCtrl : IMarkPointCtrl
    {
        /// <summary>
        /// Set only by Show, Hide and ShowByType. The per-model Show and Hide overloads leave it
        /// unchanged.
        /// </summary>
        private bool isPointShow;
        protected AnatomyViewModel anatomyViewModel;
        protected List<AnatomyMarkBase> MarkList = new List<AnatomyMarkBase>();
        /// <summary>
        /// Keyed by MeshRenderer name, not by hot point id. An entry means that renderer is
        /// currently highlighted.
        /// </summary>
        private Dictionary<string, bool> markStateList = new Dictionary<string, bool>(10);
        /// <summary>
        /// Holds the texture each highlighted id had before its icon was swapped. ClearMarkEffect
        /// and deselection restore from it.
        /// </summary>
        private Dictionary<string, Texture2D> lastTextList = new Dictionary<string, Texture2D>();
        private Dictionary<string, MeshRenderer> dicMRender = new Dictionary<string, MeshRenderer>();
        /// <summary>
        /// Holds the shared material each glowing id had before materialSelected replaced it.
        /// </summary>
        private Dictionary<string, Material> lastMatList = new Dictionary<string, Material>(10);
        /// <summary>
        /// Caches the last loaded config icon together with configIconName. If the next click uses
        /// the same icon name, the file is not reloaded.
        /// </summary>
        private Texture2D iconConfigTexture2D;
        private string configIconName;
        /// <summary>
        /// One glowing material copy shared by every highlighted renderer. It is created only when
        /// no material highlight is active.
        /// </summary>
        private Material materialSelected;
        protected ModelHotPointList data;

        public AnatomyMarkPointCtrl()
        {
            this.anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            this.anatomyViewModel.ClickObject += new Action<GameObject>(ClickModel);
        }

        public bool PointShow { get { return isPointShow; } }

        ~AnatomyMarkPointCtrl()
        {
            if (this.anatomyViewModel != null)
            {
                this.anatomyViewModel.ClickObject -= new Action<GameObject>(ClickModel);
                this.anatomyViewModel = null;
            }
        }

        public void Initialize(ModelHotPointList _modelHotPointList)
        {
            // Effects must be cleared before dicMRender is emptied. ClearMarkEffect looks up
            // renderers by the saved ids, so the reverse order would throw KeyNotFoundException.
            ClearMarkEffect();
            dicMRender.Clear();
            data = _modelHotPointList;
            if (data == null)
                return;
            foreach (var info in data.InfoList)
            {
                // An info whose Id matches no current model view creates no marks.
                var trans = info != null ? GetViewTransform(info.Id) : null;
                if (info != null && trans != null)
                {
                    foreach (var mark in info.HotPointInfos)
                    {
                        // MarkButton0 to MarkButton2 record their renderer and toggle a glow
                        // material. MarkButton3 also applies its icon texture and toggles a
                        // texture instead. Any other style gets a plain mark with no callbacks.
                        AnatomyCircleMark circleMark = mark.Style switch
                        {
                            "MarkButton0" => new AnatomyCircleMarkButton0(trans, mark, InitMarkMeshRenderer, SetSelectMarkColor),
                            "MarkButton1" => new AnatomyCircleMarkButton1(trans, mark, InitMarkMeshRenderer, SetSelectMarkColor),
                            "MarkButton2" => new AnatomyCircleMarkButton2(trans, mark, InitMarkMeshRenderer, SetSelectMarkColor),
                            "MarkButton3" => new AnatomyCircleMarkButton3(trans, mark, SetMarkStyple, SetMarkClick),
                            _ => new AnatomyCircleMark(trans, mark),
                        };
                        Debug.Log($"Create Anatomy MarkPoint!");
                        circleMark.OnCreate();
                        MarkList.Add(circleMark);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first mark whose hotID equals the id is used. Its click callback runs if it has
        /// one, and the loop stops either way.
        /// </summary>
        public void SetPointState(string _id)
        {
            for (int i = 0; i < MarkList.Count; i++)
            {
                var tmp = MarkList[i] as AnatomyCircleMark;
                if (tmp.hotID.Equals(_id))
                {
                    if (tmp.actionClick == null)
                        break;
                    tmp.actionClick(tmp.hotID);
                    return;
                }
            }
        }

        /// <summary>
        /// Creation callback for MarkButton3. It applies the markIconName texture from the first
        /// markStyleDataList entry with this id. The renderer is recorded even when no entry or
        /// file is found. A repeated id makes dicMRender.Add throw ArgumentException.
        /// </summary>
        void SetMarkStyple(object _obj, string id)
        {
            if (_obj != null)
            {
                var meshRenderer = (_obj as GameObject).GetComponent<MeshRenderer>();
                var list = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.markStyleDataList;
                for (int i = 0; i < list.InfoList.Count; i++)
                {
                    if (id.Equals(list.InfoList[i].Id))
                    {
                        var itemTexture2D = getTexture(list.InfoList[i].markIconName);
                        if (itemTexture2D != null)
                        {
                            meshRenderer.material.mainTexture = itemTexture2D;
                        }

                        Debug.Log("右侧上方按钮Mark点，生成对应的二级菜单；id为：" + id);

                        break;
                    }
                }

                dicMRender.Add(id, meshRenderer);
            }
        }

        /// <summary>
        /// A name that was never highlighted, or has been removed, returns false.
        /// </summary>
        public bool GetMarkState(string _name) 
        {
            if (markStateList.ContainsKey(_name))
                return markStateList[_name];
            else
                return false;
        }

        /// <summary>
        /// Toggles the config icon on this id's renderer. Example with multi-select off: A is
        /// highlighted and B is clicked. A's saved texture is restored and the saved list is
        /// cleared, then B's current texture is saved and swapped. Clicking B again restores B.
        /// With multi-select on, A keeps its icon.
        /// </summary>
        private void SetMarkClick(string id)
        {
            if (!dicMRender.ContainsKey(id))
                return;

            if (!lastTextList.ContainsKey(id))
            {
                if (lastTextList.Count > 0)
                {
                    //多选为false 且当前只高亮有一个分支
                    if (!anatomyViewModel.RightMultiBtnActive.Value)
                    {
                        foreach (var txt in lastTextList)
                        {
                            dicMRender[txt.Key].material.mainTexture = txt.Value;
                        }
                        lastTextList.Clear();
                    }
                }
                // The current texture must be saved before the swap further down, or deselecting
                // could not restore it.
                lastTextList.Add(id, dicMRender[id].material.mainTexture as Texture2D);


                //右侧上方按钮三级目录MarkPoint图标更换

                var list = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.markStyleDataList;
                for (int i = 0; i < list.InfoList.Count; i++)
                {
                    if (id.Equals(list.InfoList[i].Id))
                    {
                        // Reuses the cached texture when the icon name is unchanged. If no entry
                        // matches or loading fails, the previous cached texture, which may be
                        // null, is applied below.
                        if (list.InfoList[i].configIconName == configIconName)
                            break;
                        var itemTexture2D = getTexture(list.InfoList[i].configIconName);
                        if (itemTexture2D != null)
                        {
                            iconConfigTexture2D = itemTexture2D;
                            configIconName = list.InfoList[i].configIconName;
                        }

                        break;
                    }
                }
                // The same Texture2D instance is shared by every mark highlighted with this icon.
                dicMRender[id].material.mainTexture = iconConfigTexture2D;


                // Only the first highlight adds the name. Deselection removes it.
                if (!markStateList.ContainsKey(dicMRender[id].name))
                    markStateList.Add(dicMRender[id].name, true);
            }
            else
            {
                // Deselecting restores only this id's saved texture and removes its entry, so
                // other highlighted markers keep their icon and restore entries.
                dicMRender[id].material.mainTexture = lastTextList[id];
                lastTextList.Remove(id);
                markStateList.Remove(dicMRender[id].name);
            }
        }

        /// <summary>
        /// Loads "&lt;LoadModelPath&gt;/&lt;pngName&gt;.png". It returns null for an empty name or
        /// a missing file. Each call reads the whole file and creates a new Texture2D, and
        /// LoadImage resizes the placeholder 100 by 100 texture to the image's real size.
        /// </summary>
        Texture2D getTexture(string pngName)
        {
            if (string.IsNullOrEmpty(pngName))
                return null;

            string path = anatomyViewModel.LoadModelPath + "/" + pngName + ".png";
            if (!File.Exists(path))
                return null;

            //创建文件读取流
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            fileStream.Seek(0, SeekOrigin.Begin);
            //创建文件长度缓冲区
            byte[] bytes = new byte[fileStream.Length];
            //读取文件
            fileStream.Read(bytes, 0, (int)fileStream.Length);
            //释放文件读取流
            fileStream.Close();
            fileStream.Dispose();
            fileStream = null;

            //创建Texture
            Texture2D texture = new Texture2D(100, 100);
            texture.LoadImage(bytes);
            return texture;
        }
        
        /// <summary>
        /// Creation callback for MarkButton0 to MarkButton2. It only records the renderer by id,
        /// and a repeated id throws on Add.
        /// </summary>
        void InitMarkMeshRenderer(object _obj, string id)
        {
            if (_obj != null)
            {
                var meshRenderer = (_obj as GameObject).GetComponent<MeshRenderer>();

                dicMRender.Add(id, meshRenderer);
            }
        }

        /// <summary>
        /// Toggles glow on this id's renderer. Example with multi-select off: A glows and B is
        /// clicked. A gets its saved material back, the list is cleared, and B receives the
        /// existing materialSelected. No new copy is made, because the list was not empty when
        /// checked.
        /// </summary>
        private void SetSelectMarkColor(string id)
        {
            if (!dicMRender.ContainsKey(id))
                return;
            Debug.Log("根据Mark点，右侧赋值Markpoint下方的HotPoint,MarkId=" + id);
            
            if (!lastMatList.ContainsKey(id))
            {
                Debug.Log("新插入的Mark点HotPoint的Material，MarkId=" + id);
                if (lastMatList.Count > 0)
                {
                    //多选为false 且当前只高亮有一个分支
                    if (!anatomyViewModel.RightMultiBtnActive.Value)
                    {
                        foreach (var mat in lastMatList)
                        {
                            dicMRender[mat.Key].sharedMaterial = mat.Value;
                        }
                        lastMatList.Clear();
                    }
                }
                else
                {
                    // Instantiating a copy keeps the glow colour change off every other renderer
                    // that shares the original material.
                    materialSelected = Material.Instantiate(dicMRender[id].sharedMaterial);
                    materialSelected.SetColor("_GlowColor", new Color(0.95f, 0.95f, 0.07f));//更改发光色
                }
                // Saving the shared material first lets deselection and ClearMarkEffect put it
                // back.
                lastMatList.Add(id, dicMRender[id].sharedMaterial);
                dicMRender[id].sharedMaterial = materialSelected;

                if (!markStateList.ContainsKey(dicMRender[id].name))
                    markStateList.Add(dicMRender[id].name, true);
            }
            else
            {
                dicMRender[id].sharedMaterial = lastMatList[id];
                lastMatList.Remove(id);
                markStateList.Remove(dicMRender[id].name);
            }
        }

        /// <summary>
        /// Restores every saved texture and material and forgets all highlight state. It depends on
        /// dicMRender still holding each saved id.
        /// </summary>
        public void ClearMarkEffect()
        {
            foreach (var txt in lastTextList)
            {
                dicMRender[txt.Key].material.mainTexture = txt.Value;
            }
            foreach (var mat in lastMatList)
            {
                dicMRender[mat.Key].sharedMaterial = mat.Value;
            }
            lastMatList.Clear();
            lastTextList.Clear();
            markStateList.Clear();
        }

        /// <summary>
        /// A null object means nothing was hit, so all highlights are removed.
        /// </summary>
        private void ClickModel(GameObject gameObject)
        {
            if (gameObject == null)
                ClearMarkEffect();
        }

        /// <summary>
        /// Restores effects before emptying dicMRender, then disposes each mark and empties the
        /// list, so Initialize can rebuild from scratch.
        /// </summary>
        public void Clear()
        {
            Debug.Log("State -> Clear in MarkPoint");
            ClearMarkEffect();
            dicMRender.Clear();
            for (int i = 0; i < MarkList.Count; i++)
            {
                MarkList[i].Dispose();
                MarkList[i] = null;
            }

            MarkList.Clear();
        }

        public void Hide()
        {
            isPointShow = false;
            for (int i = 0; i < MarkList.Count; i++)
            {
                this.MarkList[i].Hide();
            }
        }

        /// <summary>
        /// Hides only marks whose RootID matches. PointShow keeps its value.
        /// </summary>
        public void Hide(string _modleId)
        {
            for (int i = 0; i < MarkList.Count; i++)
            {
                if (MarkList[i].RootID == _modleId)
                    this.MarkList[i].Hide();
            }
        }

        /// <summary>
        /// Returns the Type of the first mark whose hotID matches, or null if none does. Each
        /// non-matching id is logged.
        /// </summary>
        public string GetMarkType(string _modelId)
        {
            for (int i = 0; i < MarkList.Count; i++)
            {
                if (MarkList[i].hotID == _modelId)
                    return MarkList[i].Type;
                else
                    Debug.Log(MarkList[i].hotID);
            }
            return null;
        }

        public void Show()
        {
            isPointShow = true;
            for (int i = 0; i < MarkList.Count; i++)
            {
                this.MarkList[i].Show();
            }
        }

        public void Show(string _modleId)
        {
            for (int i = 0; i < MarkList.Count; i++)
            {
                if (MarkList[i].RootID == _modleId)
                    this.MarkList[i].Show();
            }
        }

        /// <summary>
        /// Hides everything first so only marks of the given type stay visible. PointShow becomes
        /// true even if no mark matches.
        /// </summary>
        public void ShowByType(string type)
        {
            Hide();
            for (int i = 0; i < MarkList.Count; i++)
            {
                if (MarkList[i].Type == type)
                    MarkList[i].Show();
            }
            isPointShow = true;
        }

        public void Update()
        {
            for (int i = 0; i < MarkList.Count; i++)
            {
                this.MarkList[i].OnUpdate();
            }
        }

        /// <summary>
        /// Returns the first non-null view whose ID equals the id, or null if none matches.
        /// </summary>
        protected Transform GetViewTransform(string _id)
        {
            foreach (var item in anatomyViewModel.CurrentAnatomyModelViews)
            {
                var view = item;
                if (view != null && string.Equals(view.ID, _id)) return view.Trans;
            }

            return null;
        }
    }
}
