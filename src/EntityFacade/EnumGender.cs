namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 性别（取值与数据库中的数字一致）
    /// </summary>
    public enum EnumGender
    {
    }
}
