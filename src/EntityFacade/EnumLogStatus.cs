namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 日志状态（取值与数据库中的数字一致）
    /// </summary>
    public enum EnumLogStatus
    {
    }
}
