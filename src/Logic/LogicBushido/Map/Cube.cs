/*
 * Plain holder for three float coordinates, which the constructor sets.
 */
using UnityEngine;

namespace Assets.Logic.LogicBushido.Map
{
	public class Cube
	{
		public Cube(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public float X;
		public float Y;
		public float Z;
	}
}
