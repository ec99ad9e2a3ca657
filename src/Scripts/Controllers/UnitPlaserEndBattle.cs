/*
 * Places the unit objects of an end-of-battle screen onto fixed anchor objects. A table maps each
 * unit count (1 to 13) to the 1-based anchor indices to use. Awake builds the default table, and
 * InitPlaces can replace it afterwards. Init then re-parents, centers and scales each unit, and
 * can move the whole container down by an offset that depends on the count.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class UnitPlaserEndBattle : MonoBehaviour
    {
        /// <summary>
        /// Anchors are addressed 1-based by the table, so index 13 needs at least 13 entries.
        /// </summary>
        public List<GameObject> Positions;

        /// <summary>
        /// Key is the number of units; value lists one anchor index per unit, in placement order.
        /// </summary>
        private Dictionary<int, int[]> _places = new Dictionary<int, int[]>();

        void Awake()
        {
            _places.Clear();
            _places.Add(1, new[] { 8 });
            _places.Add(2, new[] { 4, 5 });
            _places.Add(3, new[] { 2, 4, 5 });
            _places.Add(4, new[] { 2, 4, 5, 8 });
            _places.Add(5, new[] { 4, 5, 6, 7, 8 });
            _places.Add(6, new[] { 2, 8, 4, 5, 6, 7 });
            _places.Add(7, new[] { 9, 2, 4, 5, 6, 7, 8 });
            _places.Add(8, new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            _places.Add(9, new[] { 2, 4, 5, 6, 7, 8, 9, 10, 12 });
            _places.Add(10, new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
            _places.Add(11, new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12 });
            _places.Add(12, new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 13 });
            _places.Add(13, new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 });
        }


        public void InitPlaces(Dictionary<int, int[]> newPlaces)
        { 
            // Keeps the caller's dictionary itself, not a copy; call it after Awake, since Awake
            // rebuilds the default table.
            _places = newPlaces;
        }

        public void Clear()
        {
            // Calls Helper.DeleteAllChild on every anchor's transform.
            foreach (var p in Positions)
                Helper.DeleteAllChild(p.transform);
        }

        public void Init(List<GameObject> Units, float scale = 1, bool isDeltaPosition = false)
        {
            var i = 0;

            foreach (var u in Units)
            {
                // With 3 units, the table entry {2, 4, 5} places them under Positions[1], [3] and
                // [4]. A unit count with no table key throws KeyNotFoundException.
                u.transform.SetParent(Positions[_places[Units.Count][i] - 1].transform);
                u.transform.localPosition = Vector3.zero;
                u.transform.localScale = new Vector3(scale, scale, scale);

                i++;
            }

            // The shift is subtracted from the current position, so each call with the flag moves
            // the container further down. For example, 2 units move it down by 160.
            if (isDeltaPosition)
                switch (Units.Count)
                {
                    case 1:
                    case 5:
                    case 7:
                    case 9:
                    case 11:
                    case 12:
                    case 13:
                        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 23, transform.localPosition.z);
                        break;
                    case 2:
                    case 4:
                    case 8:
                        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 160, transform.localPosition.z);
                        break;
                    case 3:
                    case 6:
                    case 10:
                        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 93, transform.localPosition.z);
                        break;
                }

        }
    }
}
