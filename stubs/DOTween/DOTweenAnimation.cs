// Stand-in for DOTween's DOTweenAnimation component: keeps the tween's play state and position, animates nothing.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1f;

        /// <summary>Elapsed part of the tween, 0 (rewound) to 1 (complete).</summary>
        public float position;
        public bool isPlaying;
        public bool isBackwards;

        void Update()
        {
            if (!isPlaying)
                return;
            float step = duration > 0f ? Time.deltaTime / duration : 1f;
            position = Mathf.Clamp01(position + (isBackwards ? -step : step));
            if (position == (isBackwards ? 0f : 1f))
                isPlaying = false;
        }

        public void DOPlay()
        {
            isBackwards = false;
            isPlaying = position < 1f;
        }

        public void DOPlayBackwards()
        {
            isBackwards = true;
            isPlaying = position > 0f;
        }

        public void DORewind()
        {
            position = 0f;
            isPlaying = false;
            isBackwards = false;
        }

        /// <summary>Restarts every active tween with that id, as DOTween does.</summary>
        public void DORestartById(string tweenId)
        {
            foreach (var tween in FindObjectsOfType<DOTweenAnimation>())
            {
                if (tween.id != tweenId)
                    continue;
                tween.DORewind();
                tween.DOPlay();
            }
        }
    }
}
