using System;
using System.Collections;
using UnityEngine;

namespace NMenu
{
    /// <summary>
    /// Fades the screen to black at the end of a level.
    /// </summary>
    public class LevelTransition : MonoBehaviour
    {
        [SerializeField]
        private float fadeTime = 1f;
        private float alpha;

        /// <summary>
        /// Raises the overlay's alpha from 0 to 1 over fadeTime seconds, then calls the callback once.
        /// </summary>
        public void FadeOut(Action callback)
        {
            StartCoroutine(fade(callback));
        }

        private IEnumerator fade(Action callback)
        {
            for (float time = 0; time < fadeTime; time += Time.deltaTime)
            {
                alpha = time / fadeTime;
                yield return null;
            }
            alpha = 1;
            callback();
        }

        void OnGUI()
        {
            GUI.color = new Color(0, 0, 0, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.blackTexture);
        }
    }
}
