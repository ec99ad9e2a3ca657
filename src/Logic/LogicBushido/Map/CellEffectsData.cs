using System;

namespace Assets.Logic.LogicBushido.Map
{
	/// <summary>
	/// An effect that a map cell gives the unit standing on it (see Unit.ApplyEnviromentEffect).
	/// </summary>
	[Serializable]
	public class CellEffectsData
	{
	}
}
