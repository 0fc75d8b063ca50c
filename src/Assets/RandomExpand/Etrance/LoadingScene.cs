/*
 * Shows a loading screen that loads scene index 1 asynchronously while preloading two sprite
 * atlases and the object pool. The coroutine holds back scene activation and moves a display
 * counter one step per frame towards the reported progress. Once loading reaches 0.9 it fills the
 * counter to 100 and then lets the scene activate. Each step drives an image's alpha through an
 * animation curve.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CommonWorkFlow;

public class LoadingScene : MonoBehaviour
{
    float loadingSpeed = 1f;
    private AsyncOperation asyncOperation;
    private float percentage;
    public Slider mySlider;

    public Image Image;

    public AnimationCurve m_LerpCurve;

    void Awake()
    {
      
    }
    void Start()
    {
        LoadButton();
    }
    void LoadButton()
    {
        StartCoroutine(StartLoading());
    }

    IEnumerator StartLoading()
    {
        int displayProgress = 0;
        int toProgress = 0;
        AsyncOperation op = SceneManager.LoadSceneAsync(1);
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/BallImageGroup");
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/UITextureGroups");
        PoolManager._ins.InitPool();
        op.allowSceneActivation = false;
        // With allowSceneActivation false, Unity stops progress at 0.9, so this loop ends there
        // rather than at 1.
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            // Advances one point per frame, so the display lags actual progress and never jumps.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        op.allowSceneActivation = true;
    }
    void SetLoadingPercentage(float displayProgress)
    {
        // Alpha is the curve sampled at displayProgress*0.03, so 50 samples 1.5 and 100 samples
        // 3.0.
        Image.color = new Color(1,1,1,m_LerpCurve.Evaluate(displayProgress*0.03f));
    }
}
