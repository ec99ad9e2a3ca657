/*
 * Plays a mission cut scene. Show loads the scene's animation prefab under AnimationRoot and
 * starts a coroutine that reveals each localized caption in turn. Hide removes the animation and
 * deactivates the object, which persists across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CutSceneController : MonoBehaviour
    {
        public Transform AnimationRoot;
        public Text Text;
        public float PauseBetweenText = 4f;

        private bool _active;
        private MissionScene _scene;
        private Vector2 _startTextPosition;

        public bool IsActive
        {
            get { return _active; }
        }
        public static CutSceneController I { get; private set; }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            I = this;
            // Captured once so that every caption restarts from the same anchor before its offsets
            // are applied.
            _startTextPosition = Text.transform.localPosition;
            gameObject.SetActive(false);
        }

        public void Show(MissionScene scene)
        {
            _active = true;
            gameObject.SetActive(true);
            _scene = scene;
            // The prefab is loaded from "Prefabs/CutScenes/" plus AnimationName; a missing asset
            // makes Resources.Load return null and Instantiate throw.
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/CutScenes/" + scene.AnimationName));
            go.transform.SetParent(AnimationRoot, false);
            StartCoroutine(ShowText());
        }

        public void Hide()
        {
            Helper.DeleteAllChild(AnimationRoot.gameObject);
            // Deactivating the object also stops a running ShowText coroutine.
            gameObject.SetActive(false);
            _active = false;
        }

        private IEnumerator ShowText()
        {
            foreach (MissionScene.MissionText text in _scene.Texts)
            {
                // Each text's Duration is the wait before that text appears.
                yield return new WaitForSeconds(text.Duration);
                Text.transform.localPosition = _startTextPosition;
                Text.text = Helper.GetLocalizationString(text.Text);
                // Lifts the caption by its own height plus 50, then adds the per-text offsets; for
                // example, height 60 and AddY 10 put it 120 above the anchor.
                Text.transform.AddLocalPosY(Text.rectTransform.sizeDelta.y + 50);
                Text.transform.AddLocalPosX(text.AddX);
                Text.transform.AddLocalPosY(text.AddY);
            }
        }
    }
}
