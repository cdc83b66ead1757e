/// <summary>
/// Declares one generic data request keyed by an id string, limited to reference types.
/// </summary>
public interface IDataControl
{
	void GetData<T>(string _id) where T : class;
}
