/*
 * Animates a single die roll: after a coroutine delay the die sprite makes two DOTween jumps while
 * its shadow fades and slides in the same rhythm, and Update flips through Images as rolling
 * frames for as long as IsDropped is set. Drop stores the result before the delay starts. The
 * second jump's completion clears IsDropped and shows Sides[result - 1], so result must lie in
 * 1..Sides.Length. HideAndDestroy fades the die and its shadow, then destroys the whole object.
 */
namespace Assets.Scripts.Controllers
{
    using System.Collections;
    using UnityEngine;
    using UI;
    using DG.Tweening;

    public class ShootDiceController : MonoBehaviour
    {
        public Sprite[] Images;
        public SpriteRenderer Dice;        
        public float TimeBetweenKeys;
        public Transform Shadow;
        public Sprite[] Sides;

        protected int Index;
        protected float LastTime;
        protected bool IsDropped;
        private int _result;

        public void DoDrop()
        {
            // Setting IsDropped first lets Update start swapping rolling frames on the next frame;
            // it stays true until the second jump completes.
            IsDropped = true;
            Dice.gameObject.SetActive(true);
            // The shadow starts offset at (-5, -5); its four moves and four fades (0.25 + 0.25 +
            // 0.15 + 0.15 s) add up to the 0.5 + 0.3 s of the two jumps.
            Shadow.localPosition = new Vector3(-5, -5);
            Shadow.gameObject.SetActive(true);
            Dice.transform.DOLocalJump(new Vector3(0, 0, -1), 220, 1, 0.5f)
                .OnComplete(() =>
                {
                    // small jump after first
                    Dice.transform.DOLocalJump(new Vector3(0, 0, -1), 60, 1, 0.3f)
                        .OnComplete(() =>
                        {
                            // IsDropped is cleared before the face is set, so Update can no longer
                            // overwrite it; for example, a result of 3 shows Sides[2].
                            IsDropped = false;
                            Dice.sprite = Sides[_result - 1];
                        })
                        .SetEase(Ease.Linear);
                })
                .SetEase(Ease.Linear);

            var simg = Shadow.GetComponent<UnityEngine.UI.Image>();
            simg.DOFade(0.5f, 0.25f)
                .OnComplete(() =>
                {
                    simg.DOFade(1, 0.25f)
                        .OnComplete(() =>
                        {
                            simg.DOFade(0.75f, 0.15f)
                                .OnComplete(() =>
                                {
                                    simg.DOFade(1, 0.15f);
                                });
                        });
                });
            Shadow.DOLocalMove(new Vector3(-50, 50), 0.25f)
                .OnComplete(() =>
                {
                    Shadow.DOLocalMove(new Vector3(-18, -5), 0.25f)
                        .OnComplete(() =>
                        {
                            Shadow.DOLocalMove(new Vector3(-28, 10), 0.15f)
                                .OnComplete(() =>
                                {
                                    Shadow.DOLocalMove(new Vector3(-18, -5), 0.15f);
                                });
                        });
                });  
        }

        public void Drop(int result,float waitBeforeDrop)
        {
            _result = result;
            StartCoroutine(WaitAndDrop(waitBeforeDrop));
        }
        public void Start()
        {
            IsDropped = false;
            Dice.gameObject.SetActive(false);
            Shadow.gameObject.SetActive(false);
        }
        protected IEnumerator WaitAndDrop(float t)
        {
            yield return new WaitForSeconds(t);
            DoDrop();            
        }

        public void Update()
        {
            if (!IsDropped)
                return;

            // Frames advance at most once per TimeBetweenKeys of real time, which is not scaled by
            // Time.timeScale, and Index wraps to 0 after the last image.
            if ((Time.realtimeSinceStartup - LastTime) < TimeBetweenKeys)
                return;

            LastTime = Time.realtimeSinceStartup;

            Dice.sprite = Images[Index];
            Index++;

            if (Index >= Images.Length)
                Index = 0;
        }

        internal void HideAndDestroy()
        {
            var simg = Shadow.GetComponent<UnityEngine.UI.Image>();
            simg.DOFade(0, 0.5f);
            Dice.DOFade(0, 0.5f)
                .OnComplete(() =>
                {
                    // Destroy runs when the die fade ends; the shadow fade has the same 0.5 s
                    // length, so both finish together.
                    Destroy(gameObject);                    
                });
        }
    }
}
