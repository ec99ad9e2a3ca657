using System;

namespace Assets.Logic.LogicBushido.Map
{
	/// <summary>
	/// A board position in odd-row offset coordinates: X is the column, Y the row, and odd rows
	/// are shifted half a hex to the right. Two hexes with the same X and Y are equal, so hexes
	/// from different sources compare and key dictionaries by value. Written to JSON as {X, Y}.
	/// </summary>
	[Serializable]
	public class Hex
	{
		public int X;
		public int Y;

		/// <summary>
		/// Parameterless form for JSON and object initialisers; the hex is 0,0.
		/// </summary>
		public Hex()
		{
		}

		public Hex(int x, int y)
		{
			X = x;
			Y = y;
		}

		public override bool Equals(object obj)
		{
			var other = obj as Hex;
			return !ReferenceEquals(other, null) && other.X == X && other.Y == Y;
		}

		public override int GetHashCode()
		{
			return unchecked(X * 397 ^ Y);
		}

		public static bool operator ==(Hex a, Hex b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return false;
			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=(Hex a, Hex b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return X + "," + Y;
		}
	}
}
