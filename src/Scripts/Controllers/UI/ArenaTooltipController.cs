/*
 * A tooltip that lists arena entry conditions, each with a success or warning icon and colour, and
 * grows to fit its description before showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class ArenaTooltipController : TooltipContentController
    {
        public RectTransform DescriptionRect;

        public UiCondition.ConditionView[] Conditions;

        public Sprite IconSuccess;
        public Sprite IconWarning;
        public Color ColorSuccess;
        public Color ColorWarning;        

        private void Init()
        {
            foreach (var conditionView in Conditions)
            {
                // Each condition is checked with no context object.
                var isCorrect = UiCondition.CheckCondition(conditionView.Type, null);
                conditionView.Icon.sprite = isCorrect ? IconSuccess : IconWarning;
                conditionView.Text.color = isCorrect ? ColorSuccess : ColorWarning;
                conditionView.Text.text = UiCondition.GetConditionLocalization(conditionView.Type, null);
            }
            StartCoroutine(SetHeight());
        }

        private System.Collections.IEnumerator SetHeight()
        {
            // Waits one frame so layout has sized DescriptionRect, then adds its height minus 30
            // to the root; a description 90 high adds 60.
            yield return null;
            Root.sizeDelta = new Vector2(Root.sizeDelta.x, Root.sizeDelta.y + DescriptionRect.sizeDelta.y - 30);
            Show();
        }

        public override void InitControll(Vector2 anchor, object Data = null)
        {
            // Any Data passed in is ignored.
            base.InitControll(anchor, null);
            Init();
        }
    }
}
