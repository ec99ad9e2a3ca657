/*
 * Moves a highlight to a given local position, shows its Image object and hides it again after
 * three seconds; calling Show again restarts that timer.
 */
namespace Assets.Scripts.Controllers
{
    using UnityEngine;
    using System.Collections;

    public class TimeLineHightLightController : MonoBehaviour
    {
        public GameObject Image; //Exactly highlight object

        public void Show(Vector3 position)
        {
            StopAllCoroutines();
            gameObject.transform.localPosition = position;
            Image.SetActive(true);
            StartCoroutine(Hide());
        }

        IEnumerator Hide()
        {
            yield return new WaitForSeconds(3f);
            Image.SetActive(false);
        }
    }
}
