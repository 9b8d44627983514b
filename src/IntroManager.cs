/*
 * Drives the logo scene. The logo fades out, game data and the app helper are initialized, the
 * title fades in, and a loading bar fills; at its halfway point shared resources are loaded, and
 * at the end the GAME scene loads. On mobile, the helper's completion callback sets up analytics,
 * ads, purchases and local push. The purchase init gets Check_UnFinishedPurchase so that pending
 * completed purchases are finished and credited. Data is initialized before the resource load
 * because the sprite loading reads the zombie list from the data manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
    [SerializeField] private CanvasGroup logoIntro_;
    [SerializeField] private CanvasGroup titleIntro_;
    [SerializeField] private Image loadingGage_;
    [SerializeField] private RectTransform loadingGagePoint_;
    [SerializeField] private bool IsDataDelete_;

    private void Start()
    {
        // Install attribution is sent only on mobile platforms.
        if (Application.isMobilePlatform)
            TORREREN_AppHelper.Instance.AppsFlyer_SendInfo("YOUR_APPSFLYER_DEV_KEY", "YOUR_STORE_APP_ID", "com.example.merge.zombie.transit.idle.tycoon");

        // The camera size is fitted to the device aspect before the intro plays.
        StateManager.instance_.SetResolutionSetting();

        StartCoroutine(StartIntroScene());
    }

    // Coroutine
    private IEnumerator StartIntroScene()
    {
        // Alpha drops by 0.025 per frame, so the fade takes 40 frames, about 0.67 s at the 60 fps
        // set by StateManager.
        while(logoIntro_.alpha >0)
        {
            logoIntro_.alpha -= 0.025f;
            yield return null;
        }

        // This must run before the loading bar reaches 0.5, where ResourceSprite reads the zombie
        // list.
        GameDataManager.Instance.InitDataManger(IsDataDelete_);

        // The coroutine does not wait for the callback; it only waits one second before going on.
        TORREREN_AppHelper.Instance.InitHelper("YOUR_HELPER_APP_ID", CompleteTORRERENHelper);
        yield return new WaitForSeconds(1);

        // Log Tracking
        StateManager.instance_.TrackingEvent("MG02_Logo");

        loadingGage_.fillAmount = 0.0f;
        loadingGagePoint_.gameObject.SetActive(false);

        // Alpha rises by 0.02 per frame, about 50 frames until it reaches 1.
        while(titleIntro_.alpha != 1)
        {
            titleIntro_.alpha += 0.02f;
            yield return null;
        }

        // The bar runs in its own coroutine; this one ends after a short wait and does not wait
        // for the bar.
        StartCoroutine(LoadingGageFillAmonut(1));
        yield return new WaitForSeconds(0.25f);
    }

    // CallBack TORREREN_Helper
    private void CompleteTORRERENHelper()
    {
        // Off mobile, none of the analytics, ad, purchase or push setup runs.
        if (!Application.isMobilePlatform)
            return;

        // FaceBook/FireBase
        TORREREN_AppHelper.Instance.FB_Init();
        TORREREN_AppHelper.Instance.FA_Init();

        // Log Tracking
        StateManager.instance_.TrackingEvent("MG01_App_Open");

        // Use AdMob
        TORREREN_AppHelper.Instance.Init_AdMobInterstitialAds("YOUR_ADMOB_INTERSTITIAL_UNIT_ID_1", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_2");
        TORREREN_AppHelper.Instance.Init_AdMobRewardAds("YOUR_ADMOB_REWARD_UNIT_ID_1", "YOUR_ADMOB_REWARD_UNIT_ID_2");

        // Test device IDs are registered only when the data manager reports the dev server.
        if (GameDataManager.Instance.NowServer == "dev")
        {
            // Ads Devies Id List Send
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_01");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_02");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_03");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_04");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_05");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_06");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_07");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_08");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_09");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_10");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_11");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_12");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_13");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_14");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_15");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_16");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_17");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_07");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_18");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_19");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_20");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_21");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_22");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_23");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_24");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_25");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_26");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_27");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_28");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_29");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_30");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("TEST_DEVICE_ID_31");
        }

        // Use IAP
        TORREREN_AppHelper.Instance.IAP_Init(GameDataManager.Instance.IAPList, Check_UnFinishedPurchase);

        //Local Push Init
        TORREREN_AppHelper.Instance.Init_LocalPushUse();
    }

    // Callback IAP
    private void Check_UnFinishedPurchase(TORREREN_AppHelper.PurchaseResult _ckResult, UnityEngine.Purchasing.Product _UnFinish)
    {
        // Not ComPleted Purchase Check
        if(_ckResult == TORREREN_AppHelper.PurchaseResult.Completed && _UnFinish != null)
        {
            // A completed purchase that is still pending is finished by product ID and then
            // credited. Other results and a null product are ignored.
            string strProductID = _UnFinish.definition.id;  
            string strReceipt = _UnFinish.receipt;         
            
            TORREREN_AppHelper.Instance.IAP_FinishPurchase(strProductID);
            GameDataManager.Instance.BuyIAPCheck(strProductID);
        }
    }

    // Coroutine
    private IEnumerator LoadingGageFillAmonut(float _fValue)
    {
        // Each flag makes its threshold action happen once: a pause at 25%, and at 50% the
        // resource load followed by a pause.
        bool _bDataLoad = false;
        bool _bResourceLoad = false;

        while (loadingGage_.fillAmount < _fValue)
        {
            // Fill grows by 0.01 per frame, about 100 frames plus two 0.25 s pauses. The marker
            // sits at width × fill, so a 600-wide bar at 0.5 puts it at x = 300.
            loadingGage_.fillAmount += 0.01f;

            if (!loadingGagePoint_.gameObject.activeSelf)
                loadingGagePoint_.gameObject.SetActive(true);

            float fXValue = loadingGage_.rectTransform.sizeDelta.x * loadingGage_.fillAmount;
            loadingGagePoint_.anchoredPosition3D = new Vector3(fXValue, loadingGagePoint_.transform.localPosition.y, loadingGagePoint_.transform.localPosition.z);

            yield return null;

            // Checked after the frame yield. Because of the else-if, the 50% branch can only run
            // on a frame after the 25% flag is already set.
            if(loadingGage_.fillAmount >= 0.25f && !_bDataLoad)
            {
                _bDataLoad = true;
                yield return new WaitForSeconds(0.25f);
                
            }
            else if(loadingGage_.fillAmount >= 0.5f && !_bResourceLoad)
            {
                ResourcesManager.Instance.InitResourceManager();
                _bResourceLoad = true;
                yield return new WaitForSeconds(0.25f);                
            }
        }
               
        // Reached once the fill reaches _fValue.
        StateManager.instance_.SetSceneState(Defines.SCENE_STATE.GAME);
    }
}
