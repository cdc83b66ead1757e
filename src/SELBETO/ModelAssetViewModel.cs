/*
 * Holds the bindable zip file path for the model upload view.
 */
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 模型上传
    /// </summary>
    public class ModelAssetViewModel : ViewModelBase
    {
        public BindableProperty<string> zipPath = new BindableProperty<string>();
      
    }
}
