//UIBuffChangeEvent.op 的取值（BattlePanel 发出）
public enum OperateType
{
    /// <summary>
    /// Clear is -1, apart from the item operations numbered 0 to 2.
    /// </summary>
    OperateTypeClear = -1,
    OperateTypeRemove = 0,
    OperateTypeAdd = 1,
    OperateTypeUpdate = 2,
}
