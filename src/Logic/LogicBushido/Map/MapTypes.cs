namespace Assets.Logic.LogicBushido.Map
{
	/// <summary>
	/// Kind of map; on Arena maps MapData places random blocks and token positions.
	/// </summary>
	public enum MapTypes
	{
		Normal,
		Arena
	}
}
