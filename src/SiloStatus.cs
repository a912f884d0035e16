/// <summary>
/// Base for the silo panel states. Subclasses set status in their constructor, and SiloItem
/// compares it to decide whether to replace the state.
/// </summary>
public class SiloStatus
{
    /// <summary>
    /// 状态机的实例
    /// </summary>
    protected SiloItem parent;


    /// <summary>
    /// 当前的状态，子类中设置，外部引用
    /// </summary>
    public SiloSatusType status;

    /// <summary>
    /// 数据管理器的实例
    /// </summary>
    protected ClientDataManager data;

    public SiloStatus(SiloItem _parent)
    {
        parent = _parent;
        data = ClientDataManager.Instance;
    }

    /// <summary>
    /// 状态机的更新，不同子类中实现
    /// </summary>
    public virtual void DoUpdate()
    {

    }
}
