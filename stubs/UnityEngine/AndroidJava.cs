// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: no Java here; static fields and argument-less calls give inert objects, lookups with arguments find nothing (null).
namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        private readonly string m_ClassName;

        internal AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if ((args == null || args.Length == 0) && typeof(ReturnType) == typeof(AndroidJavaObject))
                return (ReturnType)(object)new AndroidJavaObject(m_ClassName + "." + methodName + "()");
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
                return (FieldType)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            return default(FieldType);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
