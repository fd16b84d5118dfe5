/// <summary>
/// 单例基类：不挂在物体上的管理器，第一次取用时创建
/// Base of a plain (non-component) singleton: GetInstance makes the one instance on first use.
/// </summary>
public class SingletonBase<T> where T : new()
{
    private static T instance;

    public static T GetInstance()
    {
        if (instance == null)
        {
            instance = new T();
        }
        return instance;
    }
}
