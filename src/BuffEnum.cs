//buff 类型（BuffData.buff_tid）
public enum BuffEnum
{
    //复活读条：剩余时间与总时间为复活倒计时
    HP_RESUME_ALL = 1,
}
