/*
 * One shared instance per type T, created once through its parameterless constructor.
 */
namespace Singleton
{
    public class NormalSingleton<T> where T : new()
    {
        public static readonly T Instance = new T();
    }
}
