/*
 * Holds UI Text labels keyed by string under a debug root transform. Its teardown method destroys
 * each label's game object and then empties the dictionary.
 */
using Assets.Logic.LogicBushido.Data;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;


using System.Collections.Generic;
using Assets.Logic.LogicBushido.Map;


namespace Assets.Scripts.DebugClasses {
    public class MapDataDebug : MonoBehaviour {
        public GameObject TextPrefab;

        /// <summary>
        /// Owns the label objects; OnDestory destroys their game objects before clearing the
        /// entries.
        /// </summary>
        private Dictionary<string, Text> _labels;
        public Transform             DebugRoot;
        public bool                HideBlokedCells = false;

        public void Start() {

        }


        public void Update() {

        }

        public void OnDestory()
        {
            foreach (var label in _labels)
                Object.Destroy(label.Value.gameObject);
            _labels.Clear();
        }
    }
}
