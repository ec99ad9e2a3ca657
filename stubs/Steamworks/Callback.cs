// Stand-in for Steamworks.NET's Callback<T>: the handler is kept, but with no Steam client no callback ever arrives.
namespace Steamworks
{
    public sealed partial class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func)
        {
            m_Func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }
    }
}
