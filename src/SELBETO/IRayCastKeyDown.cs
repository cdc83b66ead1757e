namespace SELBETO
{
    /// <summary>
    /// 按键射线检测接口: KeyClickEvent gets the hit of a click made with the key held.
    /// </summary>
    public interface IRayCastKeyDown
    {
        System.Action<object> KeyClickEvent { get; set; }
    }
}
