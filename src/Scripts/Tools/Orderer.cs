/*
 * Init, OnDestroy and UpdateAllSiblings have empty bodies, so calling them changes nothing.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class Orderer : MonoBehaviour
    {
        public void Init()
        {
        }

        public void OnDestroy()
        {
        }

        public void UpdateAllSiblings()
        {
        }
    }
}
