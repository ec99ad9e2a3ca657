/*
 * Holds icon text for a Text whose object was inactive. Once the object is enabled, it waits one
 * frame, starts InlineTextIcons' coroutine with the stored text and offset, and destroys itself
 * when that coroutine calls back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    public class InlineTextAdder : MonoBehaviour
    {
        string _text;
        Vector3 _offset = Vector3.zero;

        void OnEnable()
        {
            StartCoroutine(SetTextCoroutine());
        }

        public void SetText(string text)
        {
            _text = text;
        }

        public void SetText(string text, Vector3 offset)
        {
            _text = text;
            _offset = offset;
        }

        public IEnumerator SetTextCoroutine()
        {
            yield return null;
            StartCoroutine(InlineTextIcons.Instance.SetTextWithIcons(gameObject.GetComponent<Text>(), _text, _offset, () =>
            {
                Destroy(this);
            }));
        }
    }
}
