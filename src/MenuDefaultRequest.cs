/// <summary>
/// The requests the menu screens send.
/// </summary>
public abstract class MenuDefaultRequest<T> : DefaultRequest<T>
{
}
