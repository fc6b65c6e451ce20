namespace AutoScale.Model
{
    /// <summary>
    /// 词库排序方式
    /// </summary>
    public enum WordBankOrderBy
    {
        WordCode = 3
    }
}
