/*
 * Instance creates T on first read, checking null before and after taking a lock; Depose clears it
 * so the next read builds a fresh T.
 */
namespace Util
{
    /// <summary>  
    /// 单件模板类  
    /// </summary>  
    /// <typeparam name="T"></typeparam>  
    public class Singleton<T> where T : new()
    {
        protected static T _instance = default(T);
        private static object _objLock = new object();

        private bool m_IsInit;

        public static T Instance
        {
            get
            {
                if (null == _instance)
                {
                    lock (_objLock)
                    {
                        if (null == _instance)
                        {
                            _instance = new T();
                        }
                    }
                }

                return _instance;
            }
        }

        protected Singleton()
        {
            // Init runs here, before any subclass constructor body, so overrides cannot rely on
            // state that body sets.
            Init();
        }

        protected virtual void Init() { }

        public static void Depose()
        {
            _instance = default(T);
        }
    }
}
