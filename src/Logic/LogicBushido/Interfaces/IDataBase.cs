/*
 * Named-field store; SaveField returns a T, and the compress and decompress flags default to
 * false.
 */
namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface IDataBase
    {
        T SaveField<T>(string name, T t, bool compress = false);
        T GetField<T>(string name, bool decompress = false);
        void RemoveField(string name);
        bool HaveField(string name);
    }
}
