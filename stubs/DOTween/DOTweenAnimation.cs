// Stand-in for DOTween's DOTweenAnimation component: keeps the tween's play state, animates nothing.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1f;
        public bool isPlaying;
        public bool isBackwards;

        public void DOPlay()
        {
            // Only sets flags; DOTween's DOPlay starts the component's tween.
            isPlaying = true;
            isBackwards = false;
        }

        public void DOPlayBackwards()
        {
            isPlaying = isBackwards = true;
        }

        public void DORewind()
        {
            isPlaying = isBackwards = false;
        }

        public void DORestartById(string tweenId)
        {
            if (tweenId == id)
                DOPlay();
        }
    }
}
