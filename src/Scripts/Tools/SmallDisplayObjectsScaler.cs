/*
 * Enlarges the listed objects by ScaleValue on startup when the physical display size is below
 * 5.5; otherwise sets ScaleValue to 1, the factor actually applied.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
	public class SmallDisplayObjectsScaler : MonoBehaviour
	{
        public static SmallDisplayObjectsScaler Instance { get; private set; }

		public GameObject[] ScaleGameObjects;
		public float ScaleValue=1.5f;

		void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			if (Helper.GetPhysicalDisplaySize() < 5.5f)
			{
				foreach (var go in ScaleGameObjects)
				{
					if (go != null)
					{
						// Multiplies the existing scale, so a scale of 2 becomes 3 at 1.5.
						go.transform.localScale *= ScaleValue;
					}
				}
			}
			else 
			{
				ScaleValue = 1;
			}
		}
	}
}
