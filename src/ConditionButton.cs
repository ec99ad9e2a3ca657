/*
 * Gates a Button click on the ListUiConditions attached to the same object. Conditions are checked
 * lowest Priority first, and the first one that fails runs its not-complete action and cancels the
 * click. The click goes through only if every condition passes.
 */
using System.Linq;
using Assets.Scripts.Controllers.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ConditionButton : Button
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        var conditionsComponent = gameObject.GetComponent<ListUiConditions>();

        // Without the conditions component the click is dropped rather than passed to the base
        // Button.
        if (conditionsComponent == null)
            return;

        foreach (var condition in conditionsComponent.Conditions.OrderBy(x => x.Priority))
        {
            if (!UiCondition.CheckCondition(condition.Type, null))
            {
                if (condition.ActionCondtionNotComplete != null)
                    condition.ActionCondtionNotComplete.Invoke();

                return;
            }
        }

        base.OnPointerClick(eventData);
    }

    public void Test()
    {
        Debug.LogError("test");
    }
}
