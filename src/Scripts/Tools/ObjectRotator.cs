/*
 * Rotates Target each frame by AxisSpeed degrees per second around its local axes.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class ObjectRotator : MonoBehaviour
    {
        public Vector3 AxisSpeed;
        public Transform Target;

        public void Update()
        {

            Target.Rotate(AxisSpeed * Time.deltaTime);
        }
    }
}
