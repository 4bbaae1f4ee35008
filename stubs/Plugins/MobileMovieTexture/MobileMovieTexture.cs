// Stand-in for the Mobile Movie Texture plugin (not on this machine): a movie that shows nothing; once played it ends on the next frame.
using System;
using System.Collections;
using UnityEngine;

namespace MMT
{
    public class MobileMovieTexture : MonoBehaviour
    {
        public event Action<MobileMovieTexture> onFinished;

        bool _isPlaying;

        /// <summary>There is no movie file to open, so it is ready at once.</summary>
        public bool isNotReady
        {
            get { return false; }
        }

        public void Play()
        {
            Debug.Log("MobileMovieTexture: play (nothing is shown)");
            _isPlaying = true;
            StartCoroutine(FinishNextFrame());
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        IEnumerator FinishNextFrame()
        {
            yield return null;
            if (!_isPlaying)
                yield break;
            _isPlaying = false;
            if (onFinished != null)
                onFinished(this);
        }
    }
}
