/*
 * Component whose public RemoveGO method destroys the GameObject it is attached to.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
	public class SmokeDeleter : MonoBehaviour
	{
		public void RemoveGO ()
		{
			Destroy(gameObject);
		}
	}
}
