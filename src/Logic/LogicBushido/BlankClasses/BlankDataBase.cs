/*
 * An IDataBase that does nothing. SaveField hands the value back without storing it, HaveField
 * always reports false, and GetField returns the result of deserializing an empty string.
 */
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.BlankClasses
{
    using Assets.Logic.LogicBushido.Tools;

    public class BlankDataBase : IDataBase
    {

        public T SaveField<T>(string name, T t, bool compress = false)
        {
            return t;
        }

        public T GetField<T>(string name, bool decompress = false)
        {
            return Utils.DeSerialize<T>(string.Empty);
        }

        public void RemoveField(string name)
        {
        }

        public bool HaveField(string name)
        {
            return false;
        }
    }
}
