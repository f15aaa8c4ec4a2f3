/// <summary>
/// Lazy singleton base: the first read of Instance creates the one T.
/// </summary>
public class SingleTon<T> where T : new()
{
    private static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = new T();
            }
            return instance;
        }
    }
}
