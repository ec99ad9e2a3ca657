/*
 * Component holding an Orderer reference and an integer sibling index; UpdateSibling takes a Hex
 * and changes nothing.
 */
using UnityEngine;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Scripts.Tools
{
	public class SiblingHelper : MonoBehaviour
	{
		public Orderer Orderer;
		public int Sibling;
		
		public void UpdateSibling (Hex hex)
		{ }
	}
}
