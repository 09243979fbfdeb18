/// <summary>
/// Generic delegate type that takes one T1 argument and returns a TResult.
/// </summary>
public delegate TResult Func<T1,TResult>(T1 arg1);
