/*
 * Runs a loading screen. Awake runs global init, Start begins loading the "main" scene
 * asynchronously with activation held back, and each frame moves a progress bar fill toward the
 * load progress. Once the bar is nearly full, activation is allowed, but not before three seconds
 * after the first Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RENLAVO
{
    public class GameStoveAI : MonoBehaviour
    {
        enum ProgressStatus
        {
            Updating,
            Done,
        }
        public Transform mGameStove;
        public Transform mProgressBar;

        private AsyncOperation ao;
        private float mProgressPercent;
        /// <summary>
        /// -1 means the start time has not been recorded yet.
        /// </summary>
        private float mTime = -1;

        private ProgressStatus mProgressStatus;

        void Awake()
        {
            GameGlobalInit.Init();
            DDScreenShotNew.FirstCallFromScene(gameObject.scene);
        }

        // Use this for initialization
        void Start()
        {
            ao = SceneManager.LoadSceneAsync("main");
            ao.allowSceneActivation = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (mProgressStatus == ProgressStatus.Done)
                return;
            if (mTime == -1)
                mTime = Time.realtimeSinceStartup;
            mProgressPercent = ao.progress;
            Image progress_img = mProgressBar.GetComponent<Image>();
            float progress_frac = progress_img.fillAmount;
            // The fill is divided by 1.25/1.125 (about 1.111) to match AsyncOperation.progress,
            // which stops at 0.9 while activation is held back, so a full bar of 1 maps to 0.9 and
            // the 0.89 threshold is a fill of about 0.989.
            progress_frac /= 1.25f / 1.125f;
            if (progress_frac >= 0.89f && !ao.allowSceneActivation)
            {
                mProgressStatus = ProgressStatus.Done;
                if (Time.realtimeSinceStartup - mTime > 3)
                {
                    ao.allowSceneActivation = true;
                }
                else
                {
                    DDDelay.DelayCall(3 - (Time.realtimeSinceStartup - mTime), () =>
                    {
                        ao.allowSceneActivation = true;
                    });
                }
            }
            if (progress_frac < mProgressPercent)
            {
                // The bar gains at most 0.01 of load progress per frame, converted back to fill
                // and capped at 1.
                float new_progress_frac = progress_frac + 0.01f;
                new_progress_frac *= 1.25f / 1.125f;
                if (new_progress_frac > 1f)
                    new_progress_frac = 1;
                progress_img.fillAmount = new_progress_frac;
            }
        }
    }
}
