/*
 * Shows an article of titled paragraphs with text and image thumbnails, driven by an
 * ImageWordViewModel. Setting the Path binding reads a JSON file through IFileOperation, parses it
 * as ImageWord, sets Title and refills Paragraphs; each Paragraphs add builds one cloned item,
 * plus one cloned image per ImageInfo. Every clone goes into objectList so ClearUp can destroy
 * them when the path changes, on hide, or on Dispose. Thumbnails load as coroutines run on
 * UIManager, and clicking one dispatches ImageFunction_Show with that ImageInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using SELBETO;

[CustomUIClass(UINameConst.ImageWordPanel, typeof(ImageWordPanel))]
public class ImageWordPanel : CommonUIBase
{
    Text titleText;
    GameObject paragraphItem; //段落lable
    Transform content;
    /// <summary>
    /// Holds paragraph items and image clones alike, so ClearUp destroys both in one pass.
    /// </summary>
    SimpleList<GameObject> objectList = new SimpleList<GameObject>();
    Transform imagePanel;
    IFileOperation fileOperation;
    IImageOperation imageOperation;
    ImageWordViewModel imgWordViewModel;

    /// <summary>
    /// Bindings are made before InitView finds titleText and content, so a Title or Path change
    /// must not arrive before InitView.
    /// </summary>
    public ImageWordPanel()
    {
        imgWordViewModel = ViewModelBinder.Add<ImageWordViewModel>();
        imgWordViewModel.Bind<string>(UISBindKeys.ImageWord_Title, SetTitle);
        imgWordViewModel.Bind<string>(UISBindKeys.ImageWord_Path, SetPath);
        imgWordViewModel.Paragraphs.OnAdd += AddParagraphItem;
        imgWordViewModel.Paragraphs.OnRemove += RemoveParagraphItem;
        imgWordViewModel.Paragraphs.OnUpdate += UpdateParagraph;
    }

    public override void InitView()
    {
        fileOperation = SimpleContext.Get<IFileOperation>();
        imageOperation = SimpleContext.Get<IImageOperation>();
        base.InitView();
        titleText = UIObject.transform.FindChildByName(ChildrenIndex.Text_Title).GetComponent<Text>();
        content = UIObject.transform.FindChildByName(ChildrenIndex.Content);
        // The ParagraphItem child is the template; clones are added beside it under content.
        paragraphItem = content.FindChildByName(ChildrenIndex.ParagraphItem).gameObject;
        RegistButtonClickEvent(ButtonName.Button_Close, p => { HideSelf(); });
    }

    public override void ShowView(System.Action _action = null)
    {
        base.ShowView(_action);
    }

    public override void HideView(System.Action _action = null)
    {
        _action += () =>
        {
            // An empty Path routes through SetPath's empty branch, which only runs ClearUp.
            imgWordViewModel.Path.Value = "";
        };
        base.HideView(_action);
    }

    /// <summary>
    /// Both branches clear first, so items from the previous file never mix with the new one; each
    /// Paragraphs.Add then fires AddParagraphItem, building items in file order.
    /// </summary>
    void SetPath(string oldValue, string newValue)
    {
        if (string.IsNullOrEmpty(newValue))
        {
            ClearUp();
        }
        else
        {
            ClearUp();
            string text = fileOperation.ReadFile(newValue);
            Debug.Log(newValue + text);
            // The parsed ImageWord must have a non-null Paragraphs list, since its Count is read.
            ImageWord imageWord = JsonUtility.FromJson<ImageWord>(text);
            imgWordViewModel.Title.Value = imageWord.Title;
            imgWordViewModel.Paragraphs.Clear();
            for (int _i = 0; _i < imageWord.Paragraphs.Count; _i += 1)
            {
                imgWordViewModel.Paragraphs.Add(imageWord.Paragraphs[_i]);
            }
        }
    }

    void SetTitle(string oldValue, string newValue)
    {
        // A null title shows as empty text.
        titleText.text = !string.IsNullOrEmpty(newValue) ? newValue : "";
    }

    /// <summary>
    /// Null items are skipped; the name, content and image children are each enabled only when the
    /// item has that part.
    /// </summary>
    void AddParagraphItem(ParagraphsItem _item)
    {
        if (_item == null)
        {
            return;
        }

        GameObject tempGO = GameObject.Instantiate(paragraphItem);
        objectList.Add(tempGO);
        tempGO.transform.SetParent(content);
        tempGO.transform.localScale = Vector3.one;
        if (!string.IsNullOrEmpty(_item.Name))
        {
            Transform transName = tempGO.transform.FindChildByName(ChildrenIndex.Text_Title);
            transName.GetComponent<Text>().text = _item.Name;
            transName.gameObject.SetActive(true);
        }

        if (!string.IsNullOrEmpty(_item.Content))
        {
            Transform transContent = tempGO.transform.FindChildByName(ChildrenIndex.Text_Content);
            transContent.GetComponent<Text>().text = _item.Content;
            transContent.gameObject.SetActive(true);
        }

        if (_item.Images.Count > 0) //图片Item
        {
            Transform imagesPanel = tempGO.transform.FindChildByName(ChildrenIndex.Image_Panel);
            imagesPanel.gameObject.SetActive(true);
            // The Image child is the per-image template; each ImageInfo gets a clone beside it,
            // tracked in objectList.
            Transform imagePanel = imagesPanel.FindChildByName(ChildrenIndex.Image);
            for (int i = 0; i < _item.Images.Count; i += 1)
            {
                GameObject tempImagesGo = GameObject.Instantiate(imagePanel.gameObject);
                objectList.Add(tempImagesGo);
                tempImagesGo.transform.SetParent(imagesPanel);
                tempImagesGo.transform.localScale = Vector3.one;
                tempImagesGo.SetActive(true);
                //根据路径加载图片
                Image img = tempImagesGo.GetComponent<Image>();
                // Thumb is appended to the streaming-assets path as it stands.
                string path = PathUtil.GetStreamingAssetsPath() + _item.Images[i].Thumb;
                // Once loaded, the callback sets the sprite and resizes the Image to the sprite's
                // own size; the enumerator runs as a coroutine on UIManager below.
                System.Collections.IEnumerator LoadAsynSprite = imageOperation.LoadAsynSprite(path, null, _sprite => {
                    img.sprite = _sprite;
                    img.SetNativeSize();
                });
                // Copied into a local so each click handler captures its own ImageInfo instead of
                // the loop variable, which would end at Count.
                ImageInfo imageInfo = _item.Images[i];
                tempImagesGo.GetComponent<Button>().onClick.AddListener(delegate () {

                    ManagerCenter.Dispatch(AreaCode.UI, 1, new MessageData<object, object>(ConstNote.ImageFunction_Show, imageInfo));
                });
                Coroutine co = MonoSingleton<UIManager>.Instance.StartCoroutine(LoadAsynSprite);
                Debug.Log("图片集" + _item.Images[i]);
            }
        }

        // Forces a layout update before the new item becomes visible.
        Canvas.ForceUpdateCanvases();
        tempGO.SetActive(true);
    }

    void RemoveParagraphItem(ParagraphsItem _item)
    {

    }

    void UpdateParagraph(ParagraphsItem _old, ParagraphsItem _new)
    {
    }

    /// <summary>
    /// Destroys the clones and detaches every handler added in the constructor, so the view model
    /// no longer calls into this panel.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        ClearUp();
        imgWordViewModel.UnBind<string>(UISBindKeys.ImageWord_Title, SetTitle);
        imgWordViewModel.UnBind<string>(UISBindKeys.ImageWord_Path, SetPath);
        imgWordViewModel.Paragraphs.OnAdd -= AddParagraphItem;
        imgWordViewModel.Paragraphs.OnRemove -= RemoveParagraphItem;
        imgWordViewModel.Paragraphs.OnUpdate -= UpdateParagraph;
    }

    void ClearUp()
    {
        for (int _i = 0; _i < objectList.Count; _i += 1)
        {
            GameObject.Destroy(objectList[_i]);
        }
        objectList.Clear();
        // Lets thumbnails no longer referenced by any Image be unloaded.
        Resources.UnloadUnusedAssets();
    }
}
