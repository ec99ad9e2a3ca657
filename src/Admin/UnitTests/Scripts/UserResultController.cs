/*
 * Holds a user-name text and a field prefab assigned in the Unity editor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Admin.UnitTests.Scripts
{
    public class UserResultController : MonoBehaviour
    {
        public Text UserName;
        public GameObject FieldPrefab;
    }
}
