// Stand-in for Unity's Java bridge: only the types, for the one private property that nothing calls.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
    }
}
