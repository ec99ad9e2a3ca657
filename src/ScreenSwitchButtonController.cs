/*
 * Switches a button between a normal and a selected look. Setting IsOn cross-fades the two images
 * with DOTween and slides the labels up or back, while pointer enter and exit swap the image that
 * matches IsOn to a highlight sprite and back. Awake records the starting label height and the
 * original sprites, so it has to run before IsOn is first set and before any hover.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScreenSwitchButtonController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image NormalState;
    public Image SelectedState;
    public RectTransform LabelsRoot;
    public float AnimationTime = 0.3f;
    public Sprite HighlightNormalState;
    public Sprite HighlightsSelectedState;

    private Sprite _normalNormalState;
    private Sprite _normalSelectedState;
    
    /// <summary>
    /// Taken in Awake; the selected state moves the labels to this plus _labelsMoveOffset, so a
    /// start of 0 ends at 12.
    /// </summary>
    private float _startLablesYPosition;
    private float _labelsMoveOffset = 12;
    
    private bool _isOn;

    private void Awake()
    {
        _startLablesYPosition = LabelsRoot.anchoredPosition.y;
        _normalNormalState = NormalState.sprite;
        _normalSelectedState = SelectedState.sprite;
    }

    public bool IsOn
    {
        get { return _isOn; }

        set
        {
            _isOn = value;

            // Running tweens are killed first so that a quick toggle cannot leave an older fade or
            // move fighting the new one.
            LabelsRoot.DOKill();
            NormalState.DOKill();
            SelectedState.DOKill();
            if (_isOn)
            {
                // Resets to the sprite saved in Awake, since an earlier hover may have left the
                // highlight sprite on this image.
                SelectedState.sprite = _normalSelectedState;
                SelectedState.DOFade(1, AnimationTime);
                // The outgoing image fades in half the time: with 0.3 it is gone after 0.15 while
                // the other takes 0.3 to appear.
                NormalState.DOFade(0, AnimationTime / 2);
                LabelsRoot.DOAnchorPosY(_startLablesYPosition + _labelsMoveOffset, AnimationTime);
            }
            else
            {
                NormalState.sprite = _normalNormalState;
                NormalState.DOFade(1, AnimationTime);
                SelectedState.DOFade(0, AnimationTime/2);
                LabelsRoot.DOAnchorPosY(_startLablesYPosition, AnimationTime);
            }
        }
    }

    /// <summary>
    /// Only the image chosen by IsOn gets the highlight; OnPointerExit undoes the same image.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (IsOn)
        {
            SelectedState.sprite = HighlightsSelectedState;
        }
        else
        {
            NormalState.sprite = HighlightNormalState;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (IsOn)
        {
            SelectedState.sprite = _normalSelectedState;
        }
        else
        {
            NormalState.sprite = _normalNormalState;
        }
    }
}
