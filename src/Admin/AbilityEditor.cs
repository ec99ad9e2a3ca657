/*
 * Fills a scroll grid with one editor card per value of the ability type enum and sizes the grid's
 * parent to fit them. Init clears the old cards first, so it can run again without duplicating
 * them; Admin calls it each time static data arrives. OnAbilityEditorClick and Close only show and
 * hide the panel.
 */
namespace Assets.Admin
{
    using System;
    using UnityEngine;

    public class AbilityEditor : MonoBehaviour
    {
        public GameObject OneCardPrefab;
        public Transform Grid;

        public void Init()
        {
            // Children are destroyed from the last index down. Each one is queued for destruction.
            for (int i = Grid.childCount - 1; i >= 0; i--) {
                Destroy(Grid.GetChild(i).gameObject);
            }

            foreach (Logic.LogicBushido.Abilities.AbilityType abilityType in Enum.GetValues(typeof(Logic.LogicBushido.Abilities.AbilityType))) {
                GameObject card = Instantiate(OneCardPrefab);
                card.transform.SetParent(Grid);
                card.transform.localScale = Vector3.one;
                card.GetComponent<AbilityOneEditor>().Init(abilityType);
            }

            ResizeView();
        }

        public void OnAbilityEditorClick()
        {
            gameObject.SetActive(true);
        }

        public void ResizeView()
        {
            // The new height is one prefab card height per enum value, so 10 types of 120-high
            // cards give 1200. Only the height of the parent's RectTransform changes; its width is
            // kept.
            var newSizeY = OneCardPrefab.GetComponent<RectTransform>().rect.height * Enum.GetValues(typeof(Logic.LogicBushido.Abilities.AbilityType)).Length;
            Grid.parent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Grid.parent.gameObject.GetComponent<RectTransform>().sizeDelta.x, newSizeY);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
