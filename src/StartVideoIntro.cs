/*
 * Plays the intro video on this UI object and then loads the MainMenu scene. Awake sizes the
 * RectTransform and subscribes to the movie's finished event. Start reports this item as loaded to
 * the waiting screen, then starts a coroutine that waits until the movie is ready before playing
 * it and the intro audio. Skipping and finishing both take the same exit path.
 */
using System.Collections;
using MMT;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(MobileMovieTexture))]
public class StartVideoIntro : MonoBehaviour
{
    public GameObject BtnSkip;

    private MobileMovieTexture _movieTexture;
    private Image _imageVideo;

    private void Awake()
    {
        _imageVideo = GetComponent<Image>();
        _movieTexture = GetComponent<MobileMovieTexture>();
        _movieTexture.onFinished += OnVideoFinished;
        // 1280 x 720 is the aspect ratio used to size the rect, so the video keeps 16:9 at screen
        // width.
        SetMovieSize(GetComponent<RectTransform>(), 1280, 720);
    }

    private void Start()
    {
        SingletonGameObject<WaitingScreenController>.Instance.ItemLoaded();

        StartCoroutine("StartVideo");
    }

    private IEnumerator StartVideo()
    {
        while (_movieTexture.isNotReady)
        {
            yield return null;
        }

        _movieTexture.Play();

        Singleton<AudioControllerDalrivio>.Instance.PlayIntro();
    }

    private static void SetMovieSize(RectTransform rectVideo, int widthVideo, int heightVideo)
    {
        float screenWidth = Screen.width;

        // This fits the video to the screen width. On a 1920-pixel-wide screen the scale is 1920 /
        // 1280 = 1.5, giving a height of 720 × 1.5 = 1080.
        float proportion = screenWidth / widthVideo;
        float newheight = heightVideo * proportion;

        rectVideo.SetWidth(screenWidth);
        rectVideo.SetHeight(newheight);

        rectVideo.localScale = Vector3.one;
    }

    public void OnSkipVideoButtonCliked()
    {
        _movieTexture.Stop();

        // Skipping reuses the finish handler and passes null, since the handler never reads its
        // sender.
        OnVideoFinished(null);
    }

    public void OnVideoFinished(MobileMovieTexture sender)
    {
        BtnSkip.SetActive(false);
        // Unsubscribing here keeps a later onFinished event from starting the scene load a second
        // time.
        _movieTexture.onFinished -= OnVideoFinished;

        ScenesHelper.LoadSceneWithWaitingScreenAsync(
            "MainMenu", 
            sceneName =>
                {
                    SingletonGameObject<UIFrontendManager>.Instance.SetActiveByType(UIFrontendManager.FrontendPanelType.Company);
                    SingletonGameObject<UIFrontendManager>.Instance.gameObject.SetActive(true);
                },
            1
            );
    }
}
