/*
 * Base behaviour for tooltip prefab content. InitControll stores the anchor and data and ensures a
 * CanvasGroup at alpha 0. ShowContent fades it in when AnimateShow finishes.
 */
using Assets.Scripts.Controllers.UI;
using DG.Tweening;
using UnityEngine;

public class TooltipContentController : MonoBehaviour
{
    public RectTransform Root;
    private object _data;
    private CanvasGroup _contentGroup;
    protected Vector2 anchor;

    public virtual void InitControll(Vector2 anchor, object Data = null)
    {
        this.anchor = anchor;
        _data = Data;
        if (gameObject.GetComponent<CanvasGroup>() != null)
        {
            _contentGroup = gameObject.GetComponent<CanvasGroup>();
        }
        else
        {
            _contentGroup = gameObject.AddComponent<CanvasGroup>();
        }
		    _contentGroup.alpha = 0;
    }

    public virtual void ShowContent()
    {
        _contentGroup.DOFade(1, ToolTipController.Instance.DurationFade);
    }

    public virtual void Show()
    {
        // Adds PrefabOffset on each side: a 200×100 Root gives 280×154.
        ToolTipController.Instance.AnimateShow(anchor ,Root.sizeDelta.x + (ToolTipController.Instance.PrefabOffset.x*2), Root.sizeDelta.y + (ToolTipController.Instance.PrefabOffset.y*2));
    }
}
