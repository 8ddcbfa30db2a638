/// <summary>
/// Gives lazily created single instances of plain classes. A lock with a second null check stops
/// two threads from both creating one.
/// </summary>
public abstract class Singleton<T> where T : new()
{
    private static T _instance;

    private static object mutex = new object();

    public static T instance {
        get {
            if (_instance == null) {
                lock (mutex) {
                    if (_instance == null) {
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
    }

    protected Singleton()
    {
    }
}
