namespace TalroTor.Common
{
  /// <summary>
  /// Base of the adapters that present a framework object through one of the project's own
  /// interfaces: holds the wrapped object.
  /// </summary>
  public abstract class AdapterBase<T>
  {
    private readonly T wrappedObject;

    protected AdapterBase(T wrappedObject)
    {
      this.wrappedObject = wrappedObject;
    }

    protected T WrappedObject
    {
      get { return wrappedObject; }
    }
  }
}
