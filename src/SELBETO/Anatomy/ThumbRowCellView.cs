/*
 * Shows one thumbnail slot in a scroller row: SetData sets the name and loads the image from under
 * the model path without blocking, and null data leaves the slot as it is.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using System.Collections;

namespace SELBETO.Anatomy
{
    public class ThumbRowCellView : MonoBehaviour
    {
        public ThumbListController controller;
        public Text text;

        private IFileOperation fileOperation;
        private AnatomyViewModel anatomyViewModel;
        private Image thumb;
        private Coroutine loadSprite;
        /// <summary>
        /// Takes its services and the Thumb image when the component wakes, before any SetData call
        /// uses them.
        /// </summary>
        private void Awake()
        {
            fileOperation = SimpleContext.Get<IFileOperation>();
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            thumb = transform.FindChildByName<Image>("Thumb");
        }
        public void SetData(ThumbData data)
        {
            if (data != null)
            {
                text.text = data.Name;
                string path = anatomyViewModel.LoadModelPath + "/" + data.Path;
                // Each call stops the previous load before starting a new one, so on a recycled
                // slot only the latest load sets the image.
                if (loadSprite != null)
                {
                    StopCoroutine(loadSprite);
                }
                loadSprite = StartCoroutine(LoadSprite(path, (Sprite sprite) => { thumb.sprite = sprite; }));
            }
        }


        /// <summary>
        /// Yields until the request finishes, then hands the decoded sprite to _action; if the
        /// request reports an error, the image is left unchanged.
        /// </summary>
        private IEnumerator LoadSprite(string url, System.Action<Sprite> _action)
        {
            using (WWW www = new WWW(url))
            {
                // Wait for download to complete
                yield return www;

                if (www.error == null)
                {
                    if (_action != null)
                    {
                        _action(ImageUtil.Byte2Sprite(www.bytes));
                    }
                }
                www.Dispose();
            }
        }
    }
}
