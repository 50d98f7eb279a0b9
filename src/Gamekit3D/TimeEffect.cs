/*
 * Shows a one-shot effect and hides it when its animation ends. Awake caches the Animation and
 * deactivates the object; Activate shows it, lights staffLight, plays the clip and starts the
 * timed hide.
 */
using System.Collections;
using UnityEngine;

namespace Gamekit3D
{
    public class TimeEffect : MonoBehaviour
    {
        public Light staffLight;
        private Animation m_Animation;

        void Awake()
        {
            m_Animation = GetComponent<Animation>();
            // disable the effect until it is needed
            gameObject.SetActive(false);
        }

        public void Activate()
        {
            // Must come before StartCoroutine, since Unity will not start a coroutine on an
            // inactive object.
            gameObject.SetActive(true);
            staffLight.enabled = true;
            if (m_Animation)
            {
                m_Animation.Play();
            }

            StartCoroutine(DisableAtEndOfAnimation());
        }

        private IEnumerator DisableAtEndOfAnimation()
        {
            // remove the effect once the animation is done
            yield return new WaitForSeconds(m_Animation.clip.length);
            gameObject.SetActive(false);
            staffLight.enabled = false;
        }
    }
}
