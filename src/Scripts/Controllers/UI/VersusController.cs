/*
 * Runs the versus intro before a battle. Awake stores the resting positions of both side panels
 * and hides the object. Init pushes the panels off-screen and fills in names and kamons. The
 * caller then slides the panels back with ShowLeftKamon and ShowRightKamon and pops the emblem
 * with ShowVersus(true). ShowVersus(false) ends the intro and unloads the battle-opening window,
 * so Init must run before the Show calls.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.Scripts.Controllers.UI
{
    public class VersusController : MonoBehaviour
    {
        public GameObject LeftVs;
        public GameObject RightVs;
        public GameObject Versus;
        public KamonController LeftKamon;
        public KamonController RightKamon;
        public Text LeftName;
        public Text RightName;
        public static VersusController Instance;

        /// <summary>
        /// Resting local positions captured in Awake; the slide tweens return the panels here.
        /// </summary>
        private Vector3 _initLeftPosition;
        private Vector3 _initRightPosition;

        private void Awake()
        {
            Instance = this;
            _initLeftPosition = LeftVs.transform.localPosition;
            _initRightPosition = RightVs.transform.localPosition;
            gameObject.SetActive(false);
        }

        public void Init(System.Collections.Generic.Dictionary<string, InGamePlayerData> playerDatas)
        {
            // Panels start 2000 units outside their resting x, the left panel further left and the
            // right panel further right.
            LeftVs.transform.localPosition = new Vector3(_initLeftPosition.x - 2000f, _initLeftPosition.y, _initLeftPosition.z);
            RightVs.transform.localPosition = new Vector3(_initRightPosition.x + 2000f, _initRightPosition.y, _initRightPosition.z);

            // First throws if no player has the given Side, so the dictionary needs one Left and
            // one Right player.
            LeftName.text = playerDatas.First(x => x.Value.Side == Side.Left).Value.Name;
            RightName.text = playerDatas.First(x => x.Value.Side == Side.Right).Value.Name;

            LeftKamon.Init(playerDatas.First(x => x.Value.Side == Side.Left).Value.Kamon);
            RightKamon.Init(playerDatas.First(x => x.Value.Side == Side.Right).Value.Kamon);
            Versus.SetActive(false);
            gameObject.SetActive(true);
            GetComponent<CanvasGroup>().alpha = 1;
        }

        public void ShowLeftKamon(Action action)
        {
            LeftVs.transform.DOLocalMoveX(_initLeftPosition.x, 0.4f).OnComplete(() =>
            {
                if (action != null)
                    action();
            });
        }

        public void ShowRightKamon(Action action)
        {
            RightVs.transform.DOLocalMove(_initRightPosition, 0.4f).OnComplete(() =>
            {
                if (action != null)
                    action();
            });
        }

        public void ShowVersus(bool show)
        {

            if (show)
            {
                // The scale goes from 0.2 to 1.2 in 0.2 s, then settles to 1 in 0.1 s.
                Versus.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                Versus.SetActive(show);
                Versus.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(() =>
                {
                    Versus.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
                });
            }
            if (!show)
            {
                GetComponent<CanvasGroup>().alpha = 0;
                gameObject.SetActive(false);

                WindowManager.Instance.UnLoad(WindowManager.WindowName.OpenBattle);
            }
        }
    }
}
