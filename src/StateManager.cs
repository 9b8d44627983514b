/*
 * Persistent singleton that holds the scene and game state, switches scenes, fits camera and UI to
 * the screen aspect, forwards analytics events and gates sign-in. instance_ is set in Awake, so
 * other scripts can only use it after this object has awoken. Start applies the input, frame-rate
 * and sleep settings and loads the Logo scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StateManager : MonoBehaviour
{
    public static StateManager instance_ = null;

    // CurrentState
    private Defines.SCENE_STATE currentSceneState_;
    private Defines.GAME_STATE currentGameState_;

    // Setting
    public bool bTest_;

    void Awake()
    {
        // The last instance to awake takes the static; DontDestroyOnLoad keeps it across the scene
        // loads it starts.
        instance_ = this;
        DontDestroyOnLoad(this);
    }

    // Property
    public Defines.SCENE_STATE GetSceneState
    {
        get { return currentSceneState_; }
    }

    public Defines.GAME_STATE GetGameState
    {
        get { return currentGameState_; }
    }

    private void Start()
    {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // First Scene Setting 
        SetSceneState(Defines.SCENE_STATE.LOGO);
    }

    // SceneState Setting
    public void SetSceneState(Defines.SCENE_STATE _state)
    {
        currentSceneState_ = _state;

        // Only LOGO and GAME load a scene; any other value is just recorded.
        switch (currentSceneState_)
        {
            case Defines.SCENE_STATE.LOGO:
                SceneManager.LoadScene("Logo");
                break;
            case Defines.SCENE_STATE.GAME:
                SceneManager.LoadScene("Game");
                break;
        }
    }

    public void SetGameState(Defines.GAME_STATE _state)
    {
        currentGameState_ = _state;
    }

    // Device By Camera Size Setting
    public void SetResolutionSetting()
    {
        // Keeps the authored orthographic size on screens at least as wide as 9:16 and enlarges it
        // on narrower ones. For 1080×2340 the aspect is 0.4615 and the ratio 0.5625 / 0.4615 ≈
        // 1.22, so a size of 5 becomes about 6.09.
        float targetAspectWidth = Camera.main.orthographicSize;

        Vector2 realResolution = new Vector2(Screen.width, Screen.height);
        float findResolution = realResolution.x / realResolution.y;
        float designResolution = 9.0f / 16.0f;

        if (findResolution < designResolution)
        {
            float ratio = designResolution / findResolution;

            targetAspectWidth *= ratio;
            Camera.main.orthographicSize = targetAspectWidth;
        }
        else
        {
            Camera.main.orthographicSize = targetAspectWidth;
        }
    }

    // Device By Canvas RectTransform Setting ScreenSpace - OverLay 
    public void SetResolutionUISetting(RectTransform _trans, bool _top = false)
    {
        float screenRatio = (float)Screen.width / (float)Screen.height;

        // Screens narrower than 0.51, such as 9:19.5 ≈ 0.46, get the element placed at y = 140, or
        // −140 when _top is set; wider screens leave it untouched.
        if(screenRatio < 0.51f)
        {
            float useYPos = 140;

            if (_top)
                useYPos *= -1;

            _trans.anchoredPosition = new Vector2(_trans.anchoredPosition.x, useYPos);
        }
    }

    // Tracking Event
    public void TrackingEvent(string _eventName)
    {
        // bTest_ stops all event forwarding.
        if (bTest_)
            return;

        TORREREN_AppHelper.Instance.FA_LogEvent(_eventName);
        TORREREN_AppHelper.Instance.FB_LogEvent(_eventName);
    }

    public void TrackingEvent(string _eventName, string parameterName = "", string parameterValue = "")
    {
        if (bTest_)
            return;

        TORREREN_AppHelper.Instance.FA_LogEvent(_eventName, parameterName, parameterValue);
        TORREREN_AppHelper.Instance.FB_LogEvent(_eventName, parameterName, parameterValue);
    }

    public void TrackingEvent(string _eventName, string parameterName = "", int parameterValue = 0)
    {
        if (bTest_)
            return;

        TORREREN_AppHelper.Instance.FA_LogEvent(_eventName, parameterName, parameterValue);
        TORREREN_AppHelper.Instance.FB_LogEvent(_eventName, parameterName, parameterValue);
    }

    // android Login Login
    public void GPGS_Login_Check()
    {
        // Starts sign-in only when not logged in; on success the UI nickname is refreshed, and on
        // failure nothing happens.
        if (TORREREN_AppHelper.Instance.isLoginGPGS_AGC == false)
        {
            TORREREN_AppHelper.Instance.Init_GPGS_AGC((result) =>
            {
                // TORREREN CallBack - Nickname Update
                if (result)
                {
                    GameUIManager.Instance_.UpdateNickname();
                }
            });
        }
    }

    // android Login CheckAndCallBack Script
    public void GPGS_Login_Check(System.Action _callback)
    {
        // _callback runs at once when already logged in or off mobile; otherwise it runs only
        // after a successful sign-in, and a failed sign-in never calls it.
        if (TORREREN_AppHelper.Instance.isLoginGPGS_AGC == false)
        {
            if (Application.isMobilePlatform)
            {
                TORREREN_AppHelper.Instance.Init_GPGS_AGC((result) =>
                {
                    // TORREREN CallBack - Script CallBack
                    if(result)
                        _callback();
                });
            }
            else
            {
                // PC Simulator do CallBack
                _callback();
            }
        }
        else
        {
            _callback();
        }
    }
}
