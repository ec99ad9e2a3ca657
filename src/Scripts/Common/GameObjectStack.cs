/*
 * Pools GameObjects by the prefab they were made from. Instantiate pops an inactive copy from that
 * prefab's stack or clones a new one, and records which prefab each copy came from. Destroy
 * deactivates the copy, parents it under the pool object and pushes it back, so objects are kept
 * for reuse and never destroyed. Instance creates the pool object on first access.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class GameObjectStack : MonoBehaviour
    {
        static GameObjectStack _instance;

        /// <summary>
        /// Prefab to stack of inactive copies ready for reuse.
        /// </summary>
        Dictionary<GameObject, Stack<GameObject>> _goDictionary;
        /// <summary>
        /// Copy to the prefab it came from. Destroy needs this to choose the right stack, and
        /// entries stay after the copy goes back into the pool.
        /// </summary>
        Dictionary<GameObject, GameObject> _createdGameObjects;

        public GameObjectStack()
        {
            _goDictionary = new Dictionary<GameObject, Stack<GameObject>>();
            _createdGameObjects = new Dictionary<GameObject, GameObject>();
        }

        public static GameObjectStack Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("GOStack");
                    _instance = go.AddComponent<GameObjectStack>();
                }
                return _instance;
            }
        }

        public GameObject Instantiate(GameObject gameObject)
        {
            GameObject go;
            // A prefab with no stack yet, or an empty one, falls through to a fresh clone.
            if (_goDictionary.ContainsKey(gameObject) && _goDictionary[gameObject].Count > 0)
            {
                go = _goDictionary[gameObject].Pop();
            }
            else
            {
                go = Object.Instantiate<GameObject>(gameObject);
            }

            go.SetActive(true);
            // Scale is reset because a reused copy may have been resized while it was in use. Its
            // parent is still the pool object, so callers must reparent it.
            go.transform.localScale = new Vector3(1, 1, 1);
            if (!_createdGameObjects.ContainsKey(go))
            {
                _createdGameObjects.Add(go, gameObject);
            }

            return go;
        }

        public void Destroy(GameObject gameObject)
        {
            if (!_createdGameObjects.ContainsKey(gameObject))
            {
                Debug.LogError("GameObject does not exist");
            }

            // Parenting under the pool object keeps idle copies together under the GOStack object.
            gameObject.transform.parent = transform;
            gameObject.SetActive(false);

            // The stack for a prefab is created the first time one of its copies is returned.
            if (!_goDictionary.ContainsKey(_createdGameObjects[gameObject]))
            {
                _goDictionary.Add(_createdGameObjects[gameObject], new Stack<GameObject>());
            }

            _goDictionary[_createdGameObjects[gameObject]].Push(gameObject);
        }
    }
}
