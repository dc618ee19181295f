namespace TalroTor.Common
{
  /// <summary>
  /// A function without arguments that returns a T; what a Lazy runs to make its value.
  /// </summary>
  public delegate T Func<T>();
}
