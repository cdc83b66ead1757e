/*
 * Holds the model info editor's shared state: editing mode, bindable current selections,
 * observable lists and a dictionary of extension and relation infos, hotpoint views, hotpoint info
 * and a color cache. Clear empties the selections, lists and dictionaries but leaves
 * infoEditorEnumType, InfoEditorType, ModelListInfos and MColorCache as they are.
 */
using SELBETO;
using SELBETO.Anatomy;
using System.Collections.Generic;

public class ModelToolViewModel : ViewModelBase
{

    public InfoEditorEnumType infoEditorEnumType;
    public const string MK = "MK";
    public const string HT = "HT";

    public BindableProperty<int> InfoEditorType = new BindableProperty<int>();
    public BindableProperty<ModelExtensionInfo> ModelEditorInfo = new BindableProperty<ModelExtensionInfo>();
    public ObservableList<ModelExtensionInfo> ModelExtensionInfos = new ObservableList<ModelExtensionInfo>();



    public ObservableList<ModelExtensionInfo> ModelListInfos = new ObservableList<ModelExtensionInfo>();
    public ObservableDictionary<string,ModelRealtaionInfo> ModelRealtaionInfoDictionary = new ObservableDictionary<string, ModelRealtaionInfo>();
    public ObservableList<ModelRealtaionInfo> ModelRealtaionInfoList = new ObservableList<ModelRealtaionInfo>();
    public BindableProperty<ModelRealtaionInfo> CurrentSelectModelRealtaionInfo = new BindableProperty<ModelRealtaionInfo>();

    public ObservableList<IModelView> HotpointModelViews = new ObservableList<IModelView>();

    public Dictionary<string, HotPointInfo> dicHotpointInfo = new Dictionary<string, HotPointInfo>();

    /// <summary>
    /// Created once per view model, so its colors survive Clear.
    /// </summary>
    public ColorCache MColorCache = new ColorCache();

    public ModelToolViewModel()
    {


    }

    public void Clear()
    {
        ModelEditorInfo.Value = null;
        ModelExtensionInfos.Clear();
        ModelRealtaionInfoDictionary.Clear();
        ModelRealtaionInfoList.Clear();
        CurrentSelectModelRealtaionInfo.Value = null;
        HotpointModelViews.Clear();

        dicHotpointInfo.Clear();
    }

    /// <summary>
    /// A linear scan that returns the first view whose ID equals _id by ordinal comparison, or null
    /// when none matches.
    /// </summary>
    public IModelView GetHotModelView(string _id)
    {
        foreach(var item in HotpointModelViews)
        {
            if(string.Equals(item.ID,_id))
            {
                return item;
            }
        }
        return null;
    }
    
}
