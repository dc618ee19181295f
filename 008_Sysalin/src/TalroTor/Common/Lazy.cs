namespace TalroTor.Common
{
  /// <summary>
  /// Creates a value on first use, through the function given, and hands out that one value
  /// from then on.
  /// </summary>
  public class Lazy<T>
  {
    private readonly Func<T> valueFactory;
    private readonly object syncRoot = new object();
    private bool created;
    private T value;

    public Lazy(Func<T> valueFactory)
    {
      this.valueFactory = valueFactory;
    }

    /// <summary>
    /// Only one thread runs the function; the others wait for its value.
    /// </summary>
    public T Value
    {
      get
      {
        lock (syncRoot)
        {
          if (!created)
          {
            value = valueFactory();
            created = true;
          }
          return value;
        }
      }
    }
  }
}
