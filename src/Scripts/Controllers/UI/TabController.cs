/*
 * Keeps one tab of a list marked as selected. Each tab needs a Button, and a click on it selects
 * that tab. Selecting hides the child named "Selected" on every tab and then shows it on the
 * chosen tab. Tabs come from the inspector list, wired in Awake, or from AddTab at run time, which
 * also selects the new tab if none is selected yet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class TabController : MonoBehaviour
    {
        [Header("Tab Controller")]
        public Transform TabRoot;
        public List<GameObject> TabList;
        
        public GameObject Selected;

    public void Awake()
        {
            if (TabList != null)
            {
                foreach (var tab in TabList)
                {
                    AddListener(tab);
                }
            }
            else
            {
                // A null list is replaced so that AddTab can append to it.
                TabList = new List<GameObject>();
            }

            if (Selected != null)
            {
                SelectTab(Selected);
            }
        }

        public void AddTab(GameObject tab)
        {
            if (tab != null)
            {
                tab.transform.SetParent(TabRoot);
                // SetParent keeps world size by default, which can change local scale, so the
                // scale is reset here.
                tab.transform.localScale = Vector3.one;

                TabList.Add(tab);

                AddListener(tab);

                if (Selected == null)
                {
                    SelectTab(tab);
                }
            }
        }

        public void SelectTab(GameObject go)
        {
            Selected = go;

            foreach (var tab in TabList)
            {
                var selectedTransform = tab.transform.Find("Selected");

                if (selectedTransform != null)
                {
                    selectedTransform.gameObject.SetActive(false);
                }
            }

            var selected = go.transform.Find("Selected");
            if (selected != null)
            {
                selected.gameObject.SetActive(true);
            }
        }

        private void AddListener(GameObject go)
        {
            // Throws if the tab has no Button component.
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                SelectTab(go);
            });
        }
    }
}
