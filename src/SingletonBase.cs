using System;

/// <summary>
/// One lazily made instance of T, reached as T.Ins or T.Instance (the files use both names).
/// </summary>
public class SingletonBase<T> where T : class
{
    private static T _instance;

    public static T Ins
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return _instance;
        }
    }

    public static T Instance
    {
        get { return Ins; }
    }
}
