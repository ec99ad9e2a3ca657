using Assets.Logic.LogicBushido.Data;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Interfaces
{
    /// <summary>
    /// Hands out named IBushidoRandom sources and gets or sets the RandomType in use.
    /// </summary>
    public interface IRandomManager
    {
        IBushidoRandom GetRandom(string name);
        void SetType(RandomType type);
        RandomType GetType();
    }
}
