namespace Passport
{
    /// <summary>
    /// Create: no passport yet (the stored name is empty); _Update: a passport exists.
    /// </summary>
    public enum CreateMode
    {
        Create,
        _Update,
    }
}

/// <summary>
/// 吹き出しの種類
/// </summary>
public enum MessageType
{
    Info,
    Error,
}
