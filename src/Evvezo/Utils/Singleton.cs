namespace Evvezo.Utils
{
    /// <summary>
    /// One shared instance of a plain class, made on first use.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }

        public static T Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
