namespace SELBETO
{
    /// <summary>
    /// 数据表接口: rows found by id.
    /// </summary>
    public interface IDataInfo
    {
        void Init();

        object Get(string _id);

        void Dispose();
    }
}
