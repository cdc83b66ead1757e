/*
 * Declares a mark-point controller that takes a ModelHotPointList, with calls to show points of
 * one type, hide, clear and update them.
 */
using SELBETO.Anatomy;

namespace SELBETO
{
    /// <summary>
    /// 标记点控制接口
    /// </summary>
    public interface IMarkPointCtrl
    {
        void Initialize(ModelHotPointList _modelHotPointList);

        void ShowByType(string _type);

        void Hide();

        void Clear();

        void Update();
    }
}
