/*
 * Holds an inspector-editable list of condition entries, each with a UiCondition type, an event
 * and a priority; nothing here evaluates them.
 */
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

public class ListUiConditions : MonoBehaviour
{
    [System.Serializable]
    public struct Condition
    {
        public UiCondition.ConditionType Type;
        public UnityEngine.Events.UnityEvent ActionCondtionNotComplete;
        public int Priority;
    }

    public Condition[] Conditions;
}
