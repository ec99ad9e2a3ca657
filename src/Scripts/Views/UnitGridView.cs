/*
 * Keeps a fixed pool of card objects under this object and reuses them to show one page of string
 * codes. InstantiateCachObjects must run first, because it builds the pool and sets the page size
 * that every Fill method loops over. Each Fill method activates one pooled card per list entry,
 * hands the entry to a component on that card, and hides the remaining cards. Entries beyond the
 * page size are never shown.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class UnitGridView : MonoBehaviour {
        private int _maxGOonPage;
        private GameObject[] _cachCards;
        private CraftCardController[] _cachCardsPrefabs;

        //Prepare cach items
        public void InstantiateCachObjects(int maxGOOnPage, GameObject prefab) {
            _maxGOonPage = maxGOOnPage;
            _cachCards = new GameObject[maxGOOnPage];
            Helper.DeleteAllChild(gameObject);
            for (int i = 0; i < maxGOOnPage; i++)
            {
                _cachCards[i] = Instantiate(prefab);
                _cachCards[i].transform.SetParent(transform);
                // SetParent keeps world scale by default, so the local scale is reset to 1 to undo
                // any scaling inherited from a scaled parent.
                _cachCards[i].transform.localScale = new Vector3(1, 1, 1);
            }
        }

        public void Fill(List<string> units) {
            int unitsCount = units.Count;
            // The loop runs over the page size, not the list length, so leftover cards get hidden.
            // For example, a page of 8 with 3 codes shows cards 0–2 and hides 3–7, and an empty
            // list hides all of them.
            for (int i = 0; i < _maxGOonPage; i++)
            {
                if (i < unitsCount)
                {
                    _cachCards[i].gameObject.SetActive(true);
                    // The pooled prefab must carry LobbyUnitInfoController, or GetComponent
                    // returns null and this call throws.
                    _cachCards[i].GetComponent<LobbyUnitInfoController>().InitCard(units[i]);
                }
                else
                    _cachCards[i].gameObject.SetActive(false);
            }
        }

        public void FillByUnitCode(List<string> units)
        {
            int unitsCount = units.Count;
            for (int i = 0; i < _maxGOonPage; i++)
            {
                if (i < unitsCount)
                {
                    _cachCards[i].gameObject.SetActive(true);
                    _cachCards[i].GetComponent<LobbyUnitInfoController>().InitCardByUnitCode(units[i]);
                }
                else
                    _cachCards[i].gameObject.SetActive(false);
            }
        }

        public void FillCardByCode(List<string> units){
            int unitsCount = units.Count;
            for (int i = 0; i < _maxGOonPage; i++)
            {
                if (i < unitsCount)
                {
                    _cachCards[i].gameObject.SetActive(true);
                    // This method needs a prefab with CraftCardController, so the prefab given to
                    // InstantiateCachObjects decides which Fill method can be used.
                    var controller = _cachCards[i].GetComponent<CraftCardController>();
                    controller.CardCode = units[i];
                    controller.ShowToolTip = false;
                }
                else
                    _cachCards[i].gameObject.SetActive(false);
            }
        }

        public Dictionary<string, LobbyCardController> FillCardLobbyByCode(List<string> units)
        {
            int unitsCount = units.Count;
            Dictionary<string, LobbyCardController> cardDictionary = new Dictionary<string, LobbyCardController>();
            for (int i = 0; i < _maxGOonPage; i++)
            {
                if (i < unitsCount)
                {
                    _cachCards[i].gameObject.SetActive(true);
                    var controller = _cachCards[i].GetComponent<LobbyCardController>();
                    controller.PageSetAddToWarbandListener();
                    controller.CardCode = units[i];
                    controller.ShowToolTip = false;
                    controller.CheckState();
                    // A duplicate code in the list makes Add throw, after the earlier cards on the
                    // page have already been set up.
                    cardDictionary.Add(units[i],controller);
                }
                else
                    _cachCards[i].gameObject.SetActive(false);
            }
            // The map holds only the cards shown on this page, keyed by their code.
            return cardDictionary;
        }
    }
}
