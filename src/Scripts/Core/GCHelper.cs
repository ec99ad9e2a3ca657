/*
 * A MonoBehaviour whose only member is an empty Start method.
 */
using UnityEngine;

namespace Assets.Scripts.Core
{
	public class GCHelper : MonoBehaviour
	{
		private void Start() { }
	}
}
