/*
 * Runs the merge board. It pools actors and effects, lays out the stand-by slots and the track,
 * rebuilds the saved board, spawns tubes on a timer, and turns a touch-and-release on a slot into
 * a merge, swap, move, track placement, recall or trash drop. A drag is shared across frames
 * through selectSlot_, cloneActor_, clickPosition_ and inputActorCheck_. InputProcess fills them
 * on touch down. On release it clears inputActorCheck_ and stores the release point, and Update
 * then resolves the drop in the same frame. ResetClickData, usually called when a tween finishes,
 * clears the selection so the next pick can start. The board is saved on pause and quit, and an
 * offline reward is offered on launch and on resume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so whichever instance awakens last is the one the rest of the game
    /// reaches through this field.
    /// </summary>
    public static GameManager Instance_ = null;

    /// <summary>
    /// Used as the ease for the slot scale-in, merge slide-apart and swap tweens, so changing it
    /// changes the feel of every board animation.
    /// </summary>
    [SerializeField] AnimationCurve animationCurveReturn_ = null;   //이동 커브

    /// <summary>
    /// Indexed directly by GetShopItemColor and by working level minus one in UpdateTrackSlotColor,
    /// so it needs an entry for every working level the player can reach.
    /// </summary>
    [SerializeField] Color[] shopItemColor_ = null;
    /// <summary>
    /// Read with the same working level minus one index as shopItemColor_, so both arrays must
    /// cover the same range of levels.
    /// </summary>
    [SerializeField] Color[] ingameLineColor_ = null;

    /// <summary>
    /// Passed to DisableActor each time an actor is released back to the pool, including in
    /// CreateInstantiateActor right after instantiation.
    /// </summary>
    [SerializeField] Transform actorParentTransform_ = null;     //엑터 부모
    [SerializeField] Transform slotParentTransform_ = null;      //슬롯 부모
    [SerializeField] Transform EffectParentTransform_ = null;    //이펙트 부모

    /// <summary>
    /// Its world position is both the spawn point of running actors and the anchor of TrackBound_,
    /// the release area that counts as a drop onto the track.
    /// </summary>
    [SerializeField] Transform TrackEnterTransform_ = null;      //트랙 시작 지점
    [SerializeField] Transform TrackGoldGetTransform_ = null;    //돈 획득 하는 지점

    /// <summary>
    /// Only the first trackCount_ entries are shown. Children 0 and 1 of each entry supply the
    /// sprite renderers that get tinted, and child 2, when present, supplies the text mesh.
    /// </summary>
    [SerializeField] TrackSlot[] trackSlot_ = null;              //트렉에 올려진 것을 표시하기 위해서

    [SerializeField] Animator startPositionAnimator_ = null;     //트랙 시작지점 애니메이터
    [SerializeField] Animator endPositionAnimator_ = null;       //트랙 도착지점 애니메이터
    [SerializeField] GameObject slotTouchEffect_ = null;

    /// <summary>
    /// Filled once in InitGameManager with MAX_SLOT_COUNT slots. UpdateTrackSlot then enables only
    /// as many as the level's position list allows, and the rest stay inactive but remain in this
    /// list.
    /// </summary>
    List<StandBySlot> standBySlotList_ = new List<StandBySlot>();       //슬롯 리스트
    /// <summary>
    /// Pool of every actor, whether it sits in a slot, runs on the track or is idle. GetChildActor
    /// hands out the first entry whose IsUse is false, and the list only grows.
    /// </summary>
    List<Actor> onBoardActorList_ = new List<Actor>();                  //활성화된 엑터 리스트
    /// <summary>
    /// Effect pools keyed by prefab name. Only the two keys filled in InitGameManager exist, so
    /// GetGameEffect returns null for any other name.
    /// </summary>
    Dictionary<string, List<GameObject>> onActorEffectList_ = new Dictionary<string, List<GameObject>>();  //엑터 이팩트 이팩트 리스트
    /// <summary>
    /// The visible track slots, sorted by local y. Index 0 carries the running count text, so the
    /// list must not be empty when TrackOnSlotTextUpdate runs.
    /// </summary>
    List<TrackSlot> trackSlotList_ = new List<TrackSlot>();             //트렉에 올려진 것을 표시하기 위해서

    /// <summary>
    /// True from the touch that picks up an actor until the finger lifts. Its drop to false, with
    /// clickPosition_ still non-zero, is what triggers the drop handling in Update.
    /// </summary>
    bool inputActorCheck_ = false;          //엑터의 이동 준비 단계
    /// <summary>
    /// The slot picked on touch down. While it is non-null, InputProcess ignores new touches, so
    /// clearing it in ResetClickData is what allows the next pick.
    /// </summary>
    StandBySlot selectSlot_ = null;         //엑터의 이동 준비가 됬을때 선택된 슬롯
    /// <summary>
    /// Pooled actor set up from the selected slot's actor to follow the finger. It stays null when
    /// the picked actor is already on the track, and Update reads that as a recall drag.
    /// </summary>
    Actor cloneActor_ = null;               //이동 준비가 됬을때 엑터가 복사를 한다.
    /// <summary>
    /// Built in Start. IsOnTrackActor treats its x and y as the centre, not the corner, of the 1.5
    /// by 3.5 hit area.
    /// </summary>
    Rect TrackBound_;                       //트랙 범위

    /// <summary>
    /// Screen position of the touch down, replaced by the release position on lift. Vector3.zero
    /// means no drop is pending, which is why every drop branch sets it back to zero.
    /// </summary>
    Vector3 clickPosition_ = Vector3.zero;  //클릭 포지션


    /// <summary>
    /// Counts every slot holding an actor, including inactive slots, and builds a new list on each
    /// read.
    /// </summary>
    public int StandBySlotActorCount { get { return standBySlotList_.FindAll(c => c.IsActor == true).Count; } }    //생성된 슬롯 캐릭터의 수
    const int MAX_SLOT_COUNT = 15;     //최대 슬롯 수
    const float SCALE_SIZE = 0.8f;      //엑터의 스케일 사이즈

    /// <summary>
    /// Filled from ResourcesManager.GetSpriteList. ProcessActorMargeNSwap merges two equal grades
    /// only while that grade is below this value, and swaps them otherwise.
    /// </summary>
    int maxGrade_ = 0;          //리소스의 엑터 갯수

    Defines.PlayerLevelData currentLevelInfo_ = null;   // 플레이어 레벨 정보
    public Defines.PlayerLevelData CurrentLevelInfo { get { return currentLevelInfo_; } set { currentLevelInfo_ = value; } }

    /// <summary>
    /// Each read allocates a new filtered list, so callers that need it repeatedly in one frame
    /// should keep the result.
    /// </summary>
    public List<Actor> CurrentTrackActor { get { return onBoardActorList_.FindAll(c => c.IsRunning == true); } }    //현재 경주중인 엑터 리스트

    /// <summary>
    /// Time.time of the last successful free spawn, or of the latest frame while the guide runs.
    /// </summary>
    float fActorCreateTime_ = 0.0f;     //엑터를 생성하는 타이머 입니다.
    /// <summary>
    /// Starts at 15 and is re-rolled only after a free spawn succeeds.
    /// </summary>
    float ActorCreateKeepTime_ = 15.0f; //다음으로 넘어가는 시간 15 ~ 30 초 까지 랜덤 입니다.

    public AnimationCurve GetAnimationCurve { get { return animationCurveReturn_; } }   //이동 커브 반환
    public Transform GoldEndTransform { get { return TrackGoldGetTransform_; }  }   //돈 획득 하는 지점
    public Color GetShopItemColor(int _level) { return shopItemColor_[_level]; } //아이템 색상

    /// <summary>
    /// Slots of the same grade as the picked actor, which show a compare effect during the drag.
    /// Every path that ends a drag stops their effects and clears the list.
    /// </summary>
    List<StandBySlot> CompareSlotList_ = new List<StandBySlot>();   //비교할 슬롯 리스트

    public List<Actor> CurrentBoardAllActor { get { return onBoardActorList_.FindAll(c => c.ActorInfo != null); } }  //현재 보드 생성된 엑터들

    [SerializeField] SpriteRenderer TrackLineColor_ = null; //트랙 라인 컬러

    /// <summary>
    /// Filled in InitGameManager from children 0 and 1 of each trackSlot_ entry, so
    /// UpdateTrackSlotColor tints nothing if it runs before that loop.
    /// </summary>
    List<SpriteRenderer> TrackSlotSpriteList_ = new List<SpriteRenderer>();
    List<TextMesh> TrackSlotTextMeshList_ = new List<TextMesh>();

    bool inputProcess_ = false;
    public bool IsInput { get { return inputActorCheck_; } }    //입력 체크 여부
    public float IsNoneInputTime { get { return inputNoneTime_; } }
    float inputNoneTime_ = 0;
    public List<StandBySlot> GetStandBySlotList { get { return standBySlotList_; } }    //슬롯
    public List<Actor> BoardActorList { get { return onBoardActorList_; } }    //업 보드 리스트
    public bool IsInputProcess { get { return inputProcess_; } }    //입력 체크 여부

    /// <summary>
    /// Track entry in screen space, rescaled in InitGameManager to a 720 by 1280 reference frame
    /// rather than raw pixels.
    /// </summary>
    Vector3 screenTrackEnterPosition = Vector3.zero;
    public Vector2 TrackEnterVector2 { get { return screenTrackEnterPosition; } }    //트랙 시작지점
    //##############################################################################################################################
    // App Config Setting !!!

    public string URL_appConfig {
        // Compares the selected server name with "dev" and returns one of two config addresses.
        // Any other value selects the live address.
        get {
            if( GameDataManager.Instance.NowServer.Equals( "dev" ) ) {

                return "https://config.example/MergeZombie/DEV/config.json";


            }
            else {

                return "https://config.example/MergeZombie/LIVE/config.json";
            }
        }
    }
    // App Config Setting !!!
    //##############################################################################################################################

    [HideInInspector]
    public float resolutionRatio = 0f;

    /// <summary>
    /// Awake runs before any Start, so other objects may read Instance_ from their own Start.
    /// </summary>
    void Awake() { Instance_ = this; }

    void Start()
    {
        //##############################################################################################################################
        // 광고 연동 ( 광고연동에 필요한 json 데이터 불러오기 ) 
        string url = URL_appConfig;
        // The callback runs whenever the request finishes. Only a successful result is applied,
        // and int.Parse throws inside the callback if any of the four values is not an integer
        // string.
        GOS_AppHelper.Instance.NetRequestUrl( url, null,
            (_result, _data) => {

                if( true == _result ) {

                    // The received data is turned back into JSON text so that SimpleJSON can read
                    // the four values by key.
                    var results = GOSHelper.MiniJSON.Json.Serialize( _data );

                    var jsonData = SimpleJSON.JSON.Parse( results );

                    GameDataManager.Instance.SetClientAppConfig( _moreGame: int.Parse( jsonData[ "moregame" ].Value ),
                                                                 _review: int.Parse( jsonData[ "Review" ].Value ),
                                                                 _interad: int.Parse( jsonData[ "interad" ].Value ),
                                                                 _ads: int.Parse( jsonData[ "ad_active" ].Value ) );
                }
            } );
        //##############################################################################################################################

        SoundAllClip();
        // IsOnTrackActor uses x and y as the centre. With the entry at (1.0, 0.5), x becomes 0.85,
        // so releases count between x 0.10 and 1.60 and between y -1.25 and 2.25.
        TrackBound_ = new Rect(new Vector2(TrackEnterTransform_.position.x - 0.15f, TrackEnterTransform_.position.y), new Vector2(1.5f, 3.5f));
        // The coroutine's only yield is its last statement, so the whole setup runs inside this
        // Start call before the first Update.
        StartCoroutine(InitGameManager());
    }

    /// <summary>
    /// Order matters here. Slots must exist and carry their indices before the save is loaded, the
    /// load must come before the UI reads the running actors, and the renderer lists must be filled
    /// before the track is coloured.
    /// </summary>
    IEnumerator InitGameManager()
    {
        if (Application.platform == RuntimePlatform.Android) {
            
            // 로컬 푸시 초기화
            GOS_AppHelper.Instance.LocalPushCalcelAll();
        }

        StateManager.instance_.SetResolutionSetting();        
        // This count caps merging in ProcessActorMargeNSwap.
        maxGrade_ = ResourcesManager.Instance.GetSpriteList();  //바탕 리소스가 있는 폴더에 몇장인지 받아온다.
        currentLevelInfo_ = GameDataManager.Instance.GetPlayerCurrentLevelData();

        screenTrackEnterPosition = Camera.main.WorldToScreenPoint(TrackEnterTransform_.position);
        // Scales the screen point into a 720 by 1280 reference frame. With orthographicSize 6.4
        // the ratio is 1, so on a 1080 by 1920 screen x is multiplied by 720/1080 and y by
        // 1280/1920.
        float orthoRatio = 6.4f / Camera.main.orthographicSize;
        screenTrackEnterPosition.x *= (720.0f / (Screen.width / orthoRatio));
        screenTrackEnterPosition.y *= (1280.0f / (Screen.height * orthoRatio)); 

        // Creates one pooled actor per slot up front, so early spawns reuse actors instead of
        // instantiating them.
        for (int i = 0; i < MAX_SLOT_COUNT; i++)    //슬롯따라 엑터의 생성 갯수도 변합니다.
        {
            CreateInstantiateActor();   //슬롯의 갯수만큼 엑터 생성 해둡니다. (갯수가 한정돼있기에 부하를 줄이기 위해서)

            StandBySlot slotTemp = ResourcesManager.Instance.InstantiateGameObject(Defines.StringData.SLOT_PREFAB) as StandBySlot;

            // The local transform is reset after reparenting so the slot starts at its parent's
            // origin until UpdateTrackSlot moves it.
            slotTemp.transform.SetParent(slotParentTransform_);
            slotTemp.transform.localPosition = Vector3.zero;
            slotTemp.transform.localRotation = Quaternion.Euler(Vector3.zero);
            slotTemp.transform.localScale = Vector3.one;

            standBySlotList_.Add(slotTemp);
        }

        // This first layout gives the enabled slots their 1-based SlotIndex through InitSlot,
        // which LoadGamePlayData matches against the saved slotIndex_ values.
        UpdateTrackSlot();

        List<GameObject> mergeEffectList = new List<GameObject>();

        // Five merge effects are made ahead of time. GetGameEffect adds more if all of them are
        // active at once.
        for (int i =0; i < 5; i++)
        {
            GameObject effectTemp = EffectInstantiate(Defines.StringData.EFFECT_ZOMBIE_MERGE, EffectParentTransform_);  //엑터의 합성 이펙트 를 미리 생성해둡니다.

            mergeEffectList.Add(effectTemp);
        }

        onActorEffectList_[Defines.StringData.EFFECT_ZOMBIE_MERGE] = mergeEffectList;

        mergeEffectList = new List<GameObject>();

        // Two experience effects are made ahead of time under their own key.
        for (int i = 0; i < 2; i++)
        {
            GameObject effectTemp = EffectInstantiate(Defines.StringData.EFFECT_MERGE_EXP, EffectParentTransform_);    //합성할때 밭거나 하는 머지 이펙트 미리 생성해둡니다.

            mergeEffectList.Add(effectTemp);
        }

        onActorEffectList_[Defines.StringData.EFFECT_MERGE_EXP] = mergeEffectList;

        // Grows the pool to at least one actor per saved record, so loading does not have to
        // instantiate actors one at a time.
        if (GameDataManager.Instance.GetSaveActorData.Count > onBoardActorList_.Count)
        {
            int addCount = GameDataManager.Instance.GetSaveActorData.Count - onBoardActorList_.Count;   //현재 슬롯의 갯수가 저장된 슬롯 갯수보다 작을수가 있다.
            for (int i = 0; i < addCount; i++)  // 그럴때 아이템이 없는 빈 붕 엑터 게이임오브젝트를 만든다.
            {
                CreateInstantiateActor();
            }
        }

        LoadGamePlayData();                                     //엑터 정보를 불러온다.

        GameUIManager.Instance_.InitializeUI();                     //UI 를 설정한다.
        // The per-second income shown in the UI is computed from the actors that were restored as
        // running.
        GameUIManager.Instance_.CurrentSecGoldUpdate(onBoardActorList_.FindAll(c => c.IsRunning == true));

        startPositionAnimator_.enabled = false;                     //트랙 시작지점 이펙트
        endPositionAnimator_.enabled = false;                       //트랙 도착지점 이펙트
        slotTouchEffect_.SetActive(false);

        // Starts the free-spawn countdown from the end of loading, not from scene load.
        fActorCreateTime_ = Time.time;                              //엑터 생성 타이머 기본 15 ~ 30

        // Without policy acceptance, the policy popup opens and no offline reward is offered on
        // this launch.
        if( false == GameDataManager.Instance.IsPolicyAccept )
        {
            StateManager.instance_.TrackingEvent("MG04_Account_Check", "Success", "New");
            GameUIManager.Instance_.PolicyPopup();
        }
        else if( false == GameDataManager.Instance.IsGuide )
        {
            StateManager.instance_.TrackingEvent("MG04_Account_Check", "Success", "Existing");

            // The reward needs at least 300 seconds away and pays for at most 3 hours. For
            // example, 2 hours away gives 7200 seconds, 10 hours gives 10800, and 4 minutes gives
            // no popup.
            TimeSpan offlineTime = DateTime.Now - GameDataManager.Instance.QuitDateTime;

            // 오프라인 보상 계산
            if (offlineTime.TotalSeconds >= 300.0f)
            {
                double offlineTimeSec = 0.0f;
                if (offlineTime.TotalSeconds > 3 * 3600.0f)
                {
                    offlineTimeSec = 3 * 3600.0f;
                }
                else
                {
                    offlineTimeSec = offlineTime.TotalSeconds;
                }

                // The popup is shown only if something is running on the track after loading.
                if (CurrentTrackActor.Count > 0)
                {
                    GameUIManager.Instance_.OfflineRewardPopup(offlineTimeSec);
                }
            }
        }

        // Assumes every track slot has at least two children. A third child is read as the text
        // mesh that is tinted with the sprites.
        for (int i= 0; i < trackSlot_.Length; i++)
        {
            for (int j = 0; j < 2; j++)
                TrackSlotSpriteList_.Add(trackSlot_[i].transform.GetChild(j).GetComponent<SpriteRenderer>());

            if(trackSlot_[i].transform.childCount > 2)
                TrackSlotTextMeshList_.Add(trackSlot_[i].transform.GetChild(2).GetComponent<TextMesh>());
        }

        // The layout is repeated after the load so the running count and the lit track slots
        // include the restored runners.
        UpdateTrackSlot();
        UpdateTrackSlotColor();

        if(GameDataManager.Instance.IsMusic)
        {
            // The lobby track plays only when the time bonus ratio is exactly 1.0, and any other
            // ratio plays the boost track.
            if(GameDataManager.Instance.CurrentTimeBonusRatio == 1.0f)
            {
                SoundManager.s_Inst.PlayBGM("Sounds/lobby_bgm", true);
            }
            else
            {
                SoundManager.s_Inst.PlayBGM("Sounds/Boost_bgm", true);
            }
            
        }
        // Both values are cut to their date, so leaving at 23:59 and returning at 00:01 counts as
        // one day. The counter rises by at most one per launch and stops at 3.
        DateTime NowTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        DateTime OldTime = new DateTime(GameDataManager.Instance.QuitDateTime.Year, GameDataManager.Instance.QuitDateTime.Month, GameDataManager.Instance.QuitDateTime.Day);
        TimeSpan resultTime = NowTime - OldTime;
        if (resultTime.Days > 0)
        {
            // A quit date before 2018, such as DateTime.MinValue, does not raise the retention
            // count.
            if (GameDataManager.Instance.QuitDateTime.Year >= 2018)
            {
                GameDataManager.Instance.RetentionCount += 1; if (GameDataManager.Instance.RetentionCount >= 3) GameDataManager.Instance.RetentionCount = 3;
            }
        }
        StateManager.instance_.TrackingEvent("MG_Retention", "Day", GameDataManager.Instance.RetentionCount);

        inputNoneTime_ = Time.time;
        // Calls UpdateTimeItem right away and then every 30 seconds for as long as this component
        // is enabled.
        InvokeRepeating("UpdateTimeItem", 0f, 30f);
        yield return null;
    }

    void UpdateTimeItem()
    {
        GameDataManager.Instance.LuckydrawTime();
    }

    /// <summary>
    /// For each slot with a non-zero index, every saved record with the same slotIndex_ is applied.
    /// Running records start a track actor at the entry point, and the other records fill the slot
    /// and restore its on-track flag.
    /// </summary>
    void LoadGamePlayData()    //슬롯 데이터를 관리한다.게임 시작할때 결과치
    {
        List<Defines.ActorSaveData> saveData = GameDataManager.Instance.GetSaveActorData;  //기존에 가지고 있는 ActorData

        if (saveData.Count > 0)
        {
            for (int i = 0; i < standBySlotList_.Count; i++)
            {
                // Slots that never went through InitSlot are skipped, and so are their saved
                // records.
                if (standBySlotList_[i].SlotIndex == 0) continue;

                for (int j = 0; j < saveData.Count; j++)
                {
                    Defines.ActorSaveData saveActorData = saveData[j];

                    if (standBySlotList_[i].SlotIndex == saveActorData.slotIndex_)
                    {
                        Actor actorTemp = GetChildActor();

                        Defines.ActorData actorData = GameDataManager.Instance.GetActorInformationData(saveActorData.actorGrade_);

                        if (saveActorData.isRunning_)
                        {
                            Actor actorTemp02 = GetChildActor();
                            // The runner keeps its slot index, which lets a later recall drag find
                            // it through the slot it came from.
                            actorTemp02.OnBoardActor(actorData, TrackEnterTransform_.position, TrackEnterTransform_, saveActorData.slotIndex_);
                            actorTemp02.ActorTrackOn(true, standBySlotList_[i].SlotIndex);

                            // The animation resumes at the saved play time instead of restarting
                            // the run.
                            actorTemp02.AnimatioPlay(saveActorData.animationPlayTime_);
                        }
                        else
                        {
                            standBySlotList_[i].SetStandByActor(actorTemp, actorData);
                            standBySlotList_[i].SelectClickSlot(true);
                            standBySlotList_[i].SetOnTrackActor(saveActorData.actorOnTrack_);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registers every clip by its resource path. Start calls this before the setup coroutine, so
    /// the background music played there is already registered.
    /// </summary>
    void SoundAllClip()
    {
        SoundManager.s_Inst.AddClip("Sounds/lobby_bgm");
        SoundManager.s_Inst.AddClip("Sounds/Boost_bgm");
        SoundManager.s_Inst.AddClip("Sounds/End_bubble");
        SoundManager.s_Inst.AddClip("Sounds/End_earning");
        SoundManager.s_Inst.AddClip("Sounds/Merge");
        SoundManager.s_Inst.AddClip("Sounds/Switch_bubble");
        SoundManager.s_Inst.AddClip("Sounds/Track_Start");
        SoundManager.s_Inst.AddClip("Sounds/Tube_open");
        SoundManager.s_Inst.AddClip("Sounds/Shop_purchase");
        SoundManager.s_Inst.AddClip("Sounds/Button_open");
        SoundManager.s_Inst.AddClip("Sounds/Button_close");
        SoundManager.s_Inst.AddClip("Sounds/TV_Ads");
        SoundManager.s_Inst.AddClip("Sounds/Error");
        SoundManager.s_Inst.AddClip("Sounds/Level_up");
        SoundManager.s_Inst.AddClip("Sounds/Start_energy");
        SoundManager.s_Inst.AddClip("Sounds/Return_Sound");
        SoundManager.s_Inst.AddClip("Sounds/Slot_popup");
        SoundManager.s_Inst.AddClip("Sounds/Dotor_laugh");
        SoundManager.s_Inst.AddClip("Sounds/Reward_popup");
        SoundManager.s_Inst.AddClip("Sounds/Tvads_popup");
        SoundManager.s_Inst.AddClip("Sounds/Banner");
    }

    /// <summary>
    /// Clamps the drag target to x -1.2..1.2 and y -1..1.3 while guide popup 2 is open. For
    /// example, (2.0, -3.0) becomes (1.2, -1.0).
    /// </summary>
    void StopMovingGuide(ref Vector3 _updatePos)
    {
        if (_updatePos.x > 1.2f)
            _updatePos.x = 1.2f;
        if (_updatePos.x < -1.2f)
            _updatePos.x = -1.2f;

        if (_updatePos.y > 1.3f)
            _updatePos.y = 1.3f;
        if (_updatePos.y < -1f)
            _updatePos.y = -1f;
    }

    /// <summary>
    /// Clamps the drag target to x -3..-0.15 and y -1..1.4 while guide popup 3 is open. For
    /// example, (0.5, 2.0) becomes (-0.15, 1.4).
    /// </summary>
    void Guide4StopMoving(ref Vector3 _updatePos)
    {
        if (_updatePos.x > -0.15f)
            _updatePos.x = -0.15f;
        if (_updatePos.x < -3f)
            _updatePos.x = -3f;

        if (_updatePos.y > 1.4f)
            _updatePos.y = 1.4f;
        if (_updatePos.y < -1f)
            _updatePos.y = -1f;
    }

    /// <summary>
    /// Each frame runs in this order: back key, spawning, then a stop if a popup is open, then
    /// input, drag following and drop resolution. Spawning therefore continues behind popups, but
    /// drags do not.
    /// </summary>
    void Update() 
    {
        ApplicationQuit();

        if( true == GameDataManager.Instance.IsGuide )
        {
            // The spawn timer is held at the current time during the guide, so the first free
            // spawn after the guide waits a full delay.
            fActorCreateTime_ = Time.time;

            //가이드 5단계 추가 생성 됨
            if(GameUIManager.Instance_.GetPlayGuidePopup.freeTube_)
            {
                // The flag is cleared right after the spawn, so the guide tube in slot 2 is made
                // only once per request.
                ActorGuideTubeGenerate(2);
                GameUIManager.Instance_.GetPlayGuidePopup.freeTube_ = false;

                GameUIManager.Instance_.GetPlayGuidePopup.GuideFourthPage3();
            }
        }
        else
        {
            // ActorSlotGoledGenerate lowers the golden count only when it finds an empty slot, so
            // with a full board this branch retries every frame until a slot frees.
            if (GameDataManager.Instance.PlayerGoldenTubeCount > 0)    //골드 튜브 카운터가 있는 경우 
            {
                if (false == GameUIManager.Instance_.IsSlotPopup)
                {
                    Defines.ActorData maxGradeActorData = GameDataManager.Instance.GetActorInformationData(GameDataManager.Instance.CurrentMaxActorGrade);   //최대 레벨의 정보를 불러온다.

                    // The int overload of Random.Range adds 1 or 2. For example, a freeTube_ of 5
                    // spawns grade 6 or 7.
                    int goldenTubeGrade = maxGradeActorData.freeTube_ + Random.Range(1, 3);
                    
                    ActorSlotGoledGenerate(goldenTubeGrade);
                }    
            }
            else
            { 
                if ( false == GameUIManager.Instance_.IsShopPopup &&
                     (Time.time - fActorCreateTime_ > ActorCreateKeepTime_) && true == GameDataManager.Instance.IsPolicyAccept )  //상점 , 정책퀘 ,  기다린 시간이 Delay시간보다 많이 흘렀고 
                {
                    Defines.ActorData maxGradeActorData = GameDataManager.Instance.GetActorInformationData(GameDataManager.Instance.CurrentMaxActorGrade);   //최대 레벨의 정보를 불러온다.

                    // The max-grade row gives freeTube_, and that row's grade_ is the grade that
                    // gets spawned.
                    maxGradeActorData = GameDataManager.Instance.GetActorInformationData(maxGradeActorData.freeTube_);                          //최대 레벨로 생성되는 튜브 정보를 불러온다.

                    // The timer is reset only on success, so a full board retries every frame once
                    // the delay has passed.
                    if (null != ActorRandomSlotGenerate(maxGradeActorData.grade_))      //한마리 생성됬으면 생성되면
                    {
                        fActorCreateTime_ = Time.time;  //생성 했을때 타이머를 다시 지정한다.15 ~ 30 초 사이
                        // The int overload of Random.Range excludes the maximum, so the next delay
                        // is a whole number from 15 to 29 seconds.
                        ActorCreateKeepTime_ = Random.Range(15, 30);
                    }
                }
            }
            
            //can create actor slot ... get time
            if (!GameDataManager.Instance.freeActor_ && 
                GameDataManager.Instance.CurrentMaxActorGrade >= 10 &&
                Time.time - GameDataManager.Instance.freeActorTime_ > GameDataManager.Instance.freeActorKeepTime_) {
                GameDataManager.Instance.freeActor_ = true;
            }
        }

        // An open popup stops input, drag following and drop resolution for the frame.
        if (GameUIManager.Instance_.IsPopup) return;

        if( false == GameDataManager.Instance.IsGuide )
        {
            InputProcess();     //엑터 터치 관리
        }
        else if( GameUIManager.Instance_.GetPlayGuidePopup.GetPopupOpenIndex() == 2 ||
                  GameUIManager.Instance_.GetPlayGuidePopup.GetPopupOpenIndex() == 3 )
        {
            InputProcess();     //엑터 터치 관리
        }

        UpdateActorMoving();    //클론된 엑터 무빙 


        // A drop is pending when the finger has lifted but clickPosition_ is still set. The checks
        // run in this order: trash can, then track, then slots.
        if (false == inputActorCheck_ && clickPosition_ != Vector3.zero)
        {
            // 쓰레기통 삭제
            if (GameUIManager.Instance_.IsTrashBoundCheck(Input.mousePosition) && null != cloneActor_)
            {
                GameUIManager.Instance_.TrashDropAnimatorPlay();
                Defines.ActorData currentData = selectSlot_.ActorObject.ActorInfo;
                double currentPrice = 0.0f;
                int moneyGradeCount = 0;
                if (GameDataManager.Instance.IsActorGradeBuyCount(currentData.grade_))
                    moneyGradeCount = GameDataManager.Instance.GetActorGradeBuyCount(currentData.grade_);
                string TrackingText = string.Format("D{0:0}_ZombieDelete", GameDataManager.Instance.RetentionCount);
                StateManager.instance_.TrackingEvent(TrackingText, "Level", currentData.grade_);
                // The refund is first_Price_ times price_ratio for each purchase after the first,
                // and the player gets 1.2% of that. For example, a price of 100 with ratio 1.5 and
                // 3 purchases gives 225, so the refund is 2.7.
                if (moneyGradeCount > 1)
                {
                    currentPrice = currentData.first_Price_;
                    for (int i= 0; i < moneyGradeCount - 1;  i++)
                    {
                        currentPrice *= currentData.price_ratio;
                    }
                }else
                    currentPrice = currentData.first_Price_;
                // The UI animates from the old gold to the new gold before the stored amount
                // changes.
                GameUIManager.Instance_.CurrentGoldUpdate(GameDataManager.Instance.CurrentPlayerGold, GameDataManager.Instance.CurrentPlayerGold + (currentPrice * 0.012f));
                GameDataManager.Instance.CurrentPlayerGold += (currentPrice * 0.012f);
                
                selectSlot_.ActorObject.DisableActor(actorParentTransform_);
                selectSlot_.ActorObject = null;
                cloneActor_.transform.localPosition = Vector3.zero;
                // Passing true keeps the trash animator running, since the drop animation was just
                // started.
                ResetClickData(true);
                clickPosition_ = Vector3.zero;
                //플레이어 골드 올리기
            }
            else if (IsOnTrackActor(clickPosition_))   //엑터를 트랙위로 올렸다 무빙보다 우선시
            {
                // Without a clone the picked actor is already on the track, so there is nothing
                // new to place.
                if (null == cloneActor_)   //만약 클론된 엑터가 없으면 초기화하고 끝낸다.
                {
                    ResetClickData(false);
                }
                else
                {
                    // The limit is checked against actors currently running. With trackCount_ 3
                    // and three running, the full-track message is shown instead.
                    if (currentLevelInfo_.trackCount_ > onBoardActorList_.FindAll(c => c.IsRunning == true).Count)  //만약 현재 트랙에 올라가있는 데이터가 제한 갯수보다 적으면
                    {
                        // A separate pooled actor runs on the track. The stand-by actor stays in
                        // its slot and is only marked as on track.
                        Actor actorTemp = GetChildActor();
                        actorTemp.OnBoardActor(selectSlot_.ActorObject.ActorInfo, TrackEnterTransform_.position, TrackEnterTransform_, selectSlot_.SlotIndex);
                        actorTemp.ActorTrackOn(true, selectSlot_.SlotIndex);

                        SlotTouchEffect();
                        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition,"Sounds/Track_Start");
                        // Refreshes the "running/limit" text and the lit track markers.
                        TrackOnSlotTextUpdate(currentLevelInfo_.trackCount_);

                        selectSlot_.SetOnTrackActor(true);
                        cloneActor_.transform.localPosition = Vector3.zero;
                        GameUIManager.Instance_.CurrentSecGoldUpdate(onBoardActorList_.FindAll(c => c.IsRunning == true));

                        // ResetClickData is passed as the finish callback, so the selection is
                        // cleared only when the return animation ends.
                        cloneActor_.UnselectActor(ResetClickData);
                        clickPosition_ = Vector3.zero;

                        //Track에 배치 성공 시
                        if (GameDataManager.Instance.GuideStep == 3)
                        {
                            StateManager.instance_.TrackingEvent("D0_Guide_FirstWorkingline_2Lv");
                            GameUIManager.Instance_.GetPlayGuidePopup.GuideFourthPage();
                        }
                        else if (GameDataManager.Instance.GuideStep == 4)
                        {
                            StateManager.instance_.TrackingEvent("D0_Guide_FirstWorkingline_3Lv");
                            GameUIManager.Instance_.GetPlayGuidePopup.GudieFifthPageOpen();
                        }
                    }
                    else
                    {
                        GameUIManager.Instance_.NoneEmptySlotUI("No more empty Walking line spaces.");
                        // The clone goes back to the selected slot and the selection is cleared
                        // through the callback.
                        cloneActor_.UnselectActor(selectSlot_, ResetClickData);
                        clickPosition_ = Vector3.zero;
                    }
                }
            }
            else
            {
                // The selection can already be gone, for example after a tube tap or a guide
                // refusal, and then the drop does nothing.
                if (null == selectSlot_) return;

                List<StandBySlot> activeList = standBySlotList_.FindAll(slot => slot.isActiveAndEnabled == true);  //현재 활성화된 슬롯

                // No clone means the picked actor is running on the track. Releasing over the slot
                // that runner came from calls it back.
                if (null == cloneActor_)    //upboard 되어 있는 Actor를 슬라이드시킬 때 혹은 눌르지 않고 슬라이드 시킬때
                {   
                    SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Return_Sound");
                    bool checkCondi = false;
                    Actor runActor = onBoardActorList_.Find(c => c.IsRunning == true && c.SlotIndex == selectSlot_.SlotIndex);

                    for (int i = 0; i < activeList.Count; i++)
                    {
                        StandBySlot boundSlot = IsSlotBoundCheck(clickPosition_);

                        // On guide step 4, page 1, recalling is blocked by treating the release as
                        // outside every slot.
                        if (GameDataManager.Instance.GuideStep == 4 && GameUIManager.Instance_.GetPlayGuidePopup.guide4Page_ == 1)
                            boundSlot = null;

                        // Matches the slot under the release against the runner that carries the
                        // selected slot's index, so releasing on any other slot does not recall.
                        if (null != boundSlot && boundSlot.SlotIndex == runActor.SlotIndex)
                        {
                            checkCondi = true;
                            runActor.ActorTrackOn(false);
                            TrackOnSlotTextUpdate(currentLevelInfo_.trackCount_);

                            // The runner flies back to its slot over 0.2 s, and only then are the
                            // slot's on-track flag cleared, the runner released and the selection
                            // reset.
                            runActor.ActorRectTransform.DOMove(selectSlot_.transform.position, 0.2f).OnComplete(() =>
                            {
                                selectSlot_.SetOnTrackActor(false);
                                runActor.DisableActor(actorParentTransform_);
                                ResetClickData(false);
                            });
                            clickPosition_ = Vector3.zero;

                            GameUIManager.Instance_.CurrentSecGoldUpdate(onBoardActorList_.FindAll(c => c.IsRunning == true));

                            if (GameDataManager.Instance.GuideStep == 4)
                            {
                                StateManager.instance_.TrackingEvent("D0_Guide_FristReturn");
                                GameUIManager.Instance_.GetPlayGuidePopup.GuideHandDisable();
                            }
                            break;
                        }
                    }

                    // A release anywhere else plays the return sound and clears the selection
                    // without moving anything.
                    if (!checkCondi)
                    {
                        ResetClickData(false);
                        clickPosition_ = Vector3.zero;
                    }
                }
                else
                {
                    // Both branches of the body set checkCondi, so this loop runs its body at most
                    // once.
                    for (int i = 0; i < activeList.Count; i++)
                    {
                        bool checkCondi = false;
                        StandBySlot boundSlot = IsSlotBoundCheck(clickPosition_);

                        if (null != boundSlot)
                        {
                            // Guide steps 2 and 4 accept only slot 1 as a target, and step 3
                            // accepts no slot target at all.
                            if (GameDataManager.Instance.GuideStep == 2 ||
                                GameDataManager.Instance.GuideStep == 4)
                            {
                                if (boundSlot.SlotIndex != 1)
                                {
                                    boundSlot = null;
                                }
                            }

                            if (GameDataManager.Instance.GuideStep == 3 )
                            {
                                boundSlot = null;
                            }
                        }

                        // A valid target is a different slot that has no runner and no tube
                        // showing. It then goes to a merge, swap or move.
                        if (null != boundSlot && boundSlot.SlotIndex != selectSlot_.SlotIndex && !boundSlot.ActorOnTrack && !boundSlot.IsTubeImage)
                        {
                            selectSlot_.SelectClickSlot(false);
                            cloneActor_.transform.localPosition = Vector3.zero;

                            // The compare glow is stopped before the actors move, because the list
                            // is about to change.
                            if(CompareSlotList_.Count > 0)
                            {
                                for (int j = 0; j < CompareSlotList_.Count; j++)
                                    CompareSlotList_[j].ActorCompareEffectStop();

                                CompareSlotList_.Clear();
                            }

                            ProcessActorMargeNSwap(boundSlot, selectSlot_);

                            // update quest noti level 7
                            if (7 <= GameDataManager.Instance.CurrentPlayerLevel) {
                                GameUIManager.Instance_.UpdateQuestPopupNoti();
                            }

                            clickPosition_ = Vector3.zero;
                            checkCondi = true;
                        }
                        else
                        {
                            // Any other release sends the clone back to its slot and clears the
                            // selection when that finishes.
                            cloneActor_.UnselectActor(selectSlot_, ResetClickData);
                            clickPosition_ = Vector3.zero;

                            checkCondi = true;
                        }

                        if (checkCondi) break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each frame while held, the finger's pixel offset from the touch-down point is converted by
    /// LocalPositionToScreenPosition and added to the slot actor's position. The clone is then
    /// moved to that clamped point.
    /// </summary>
    void UpdateActorMoving()
    {
        if (null != cloneActor_ && null != selectSlot_ )
        {
            if(true == inputActorCheck_)
            {
                Vector3 differentVector = Input.mousePosition - clickPosition_;
                Defines.Utils.LocalPositionToScreenPosition(ref differentVector);
                Vector3 updateVector = selectSlot_.ActorObject.Position + differentVector;

                //가이드 & 트랙에 올라가지 않은 상태에서 & 캐릭 합치기 팝업
                if ( GameDataManager.Instance.IsGuide )
                {
                    if( GameUIManager.Instance_.GetPlayGuidePopup.GetPopupOpenIndex() == 2 )
                    {
                        StopMovingGuide(ref updateVector);  
                    }else
                    if( GameUIManager.Instance_.GetPlayGuidePopup.GetPopupOpenIndex() == 3 )
                    {
                        Guide4StopMoving(ref updateVector);
                    }
                }
                else
                {
                    // Outside the guide, only a lower limit on y is applied. It is -4.85 when
                    // resolutionRatio is below 0.51, for example 0.5, and -4.25 otherwise, for
                    // example 0.5625.
                    if( resolutionRatio < 0.51f )
                    {
                        if( updateVector.y <= -4.85f )
                            updateVector.y = -4.85f;
                    }
                    else
                    {
                        if( updateVector.y <= -4.25f )
                            updateVector.y = -4.25f;
                    }
                }

                cloneActor_.UpdateInputActor(updateVector);
            }
        }
    }

    void SlotTouchEffect()
    {
        slotTouchEffect_.SetActive(true);
        // Hides the touch effect after 0.3 s on a DOTween timer.
        DOTween.Sequence().AppendInterval(0.3f).OnComplete(() =>
        {
            slotTouchEffect_.SetActive(false);
        });
    }

    /// <summary>
    /// Clears the selection and the clone and stops the compare glow, which lets InputProcess
    /// accept a new pick. It does not change clickPosition_ or inputActorCheck_.
    /// </summary>
    void ResetClickData(bool _TrashAniIgnore = false)
    {
        selectSlot_ = null;

        cloneActor_ = null;

        if(CompareSlotList_.Count > 0)
        {
            for (int i = 0; i < CompareSlotList_.Count; i++)
                CompareSlotList_[i].ActorCompareEffectStop();

            CompareSlotList_.Clear();
        }
        // The trash drop path passes true so its own animation is not stopped here.
        if(false == _TrashAniIgnore) GameUIManager.Instance_.TrashCanAnimatorStop();
    }

    /// <summary>
    /// A target with an actor of the same grade, where that grade is below maxGrade_, merges. Any
    /// other occupied target swaps, and an empty target receives the actor. Each case calls
    /// ResetClickData only when its last tween ends, so no new pick can start mid-animation.
    /// </summary>
    void ProcessActorMargeNSwap(StandBySlot _target, StandBySlot _select)    //타겟 슬롯과 선택된 슬롯의 관계 
    {
        if( _target.IsActor )
        {
            if( _target.ActorObject.ActorInfo.grade_ == _select.ActorObject.ActorInfo.grade_ && maxGrade_ > _target.ActorObject.ActorInfo.grade_ )   //같으면서 현재 최대 좀비의 레벨은 타겟된 엑터보다 작으면서
            {
                // The selected actor is moved onto the target slot first, so both actors animate
                // from the same spot.
                Actor tempActor = _select.ActorObject;
                _select.ActorObject = null;
                tempActor.transform.SetParent(_target.transform);
                tempActor.transform.localPosition = Vector3.zero;

                GameObject mergeEffect = GetGameEffect(Defines.StringData.EFFECT_ZOMBIE_MERGE, _target.transform.position);

                // Each merge adds to the first daily counter only once the highest grade is at
                // least 7.
                if(GameDataManager.Instance.CurrentMaxActorGrade >= 7)
                {
                    GameDataManager.Instance.CurrentAchievement.dailyCount_[0] += 1;
                }

                if (GameDataManager.Instance.IsGuide)
                {
                    if( GameDataManager.Instance.GuideStep == 2 )
                    {
                        //합치기 처리 시
                        StateManager.instance_.TrackingEvent("D0_Guide_FirstMerge_1Lv");
                        GameUIManager.Instance_.GetPlayGuidePopup.GuideSecondPageEnd();
                    }
                    else if ( GameDataManager.Instance.GuideStep == 4 )
                    {
                        StateManager.instance_.TrackingEvent("D0_Guide_FirstMerge_2Lv");
                        GameUIManager.Instance_.GetPlayGuidePopup.GuideFourthPage5();
                    }
                }
                else
                {
                    // This tracking event reports the target's grade before ActorGradeUpdateData
                    // runs.
                    string TrackingText = string.Format("D{0:0}_MergeZombie", GameDataManager.Instance.RetentionCount);
                    StateManager.instance_.TrackingEvent(TrackingText, "Level", _target.ActorObject.ActorInfo.grade_);                    
                }
                // The checks below read the target's grade after this call.
                _target.ActorGradeUpdateData();

                // Only a merge that beats the recorded highest grade plays the level-up sound,
                // updates quick-buy and shows the unlock popup.
                if (GameDataManager.Instance.CurrentMaxActorGrade < _target.ActorObject.ActorInfo.grade_)
                {
                    SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Level_up");
                    GameDataManager.Instance.CurrentMaxActorGrade = _target.ActorObject.ActorInfo.grade_;
                    GameUIManager.Instance_.UpdateBottomQuickBuy();
                    GameUIManager.Instance_.CommonUnlockedActor(_target.ActorObject.ActorInfo);
                }

                // The two actors slide apart to -0.5 and +0.5 in local x over 0.3 s, and the merge
                // finishes when the target's tween ends.
                tempActor.ActorRectTransform.DOLocalMoveX(-50 * 0.01f, 0.3f).SetEase(animationCurveReturn_);
                _target.ActorObject.ActorRectTransform.DOLocalMoveX(50 * 0.01f, 0.3f).SetEase(animationCurveReturn_).OnComplete(() =>
                {
                    SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Merge");
                    // The merged-away actor is released before the target's sprite is refreshed
                    // for its new grade.
                    tempActor.DisableActor(actorParentTransform_);  //업보드 엑터에 생성된 캐릭터를 없앤다.
                    _target.ActorSpriteUpdate();
                    _target.ActorObject.SetSlotIndex(_target.SlotIndex);
                    // The achievement is counted with the grade after the merge.
                    AchievementCheck(_target.ActorObject.ActorInfo.grade_);
                    _target.ActorObject.ActorRectTransform.DOScale(SCALE_SIZE, 0.25f).SetEase(animationCurveReturn_).OnComplete(()=>
                    {
                        mergeEffect.transform.localPosition = Vector3.zero;
                        mergeEffect.SetActive(false);
                        // MergeEffectAction gets the grade and the experience effect and runs once
                        // the merge animation completes.
                        _target.ActorMergeCompletePlay(MergeEffectAction);
                        ResetClickData();
                    });
                });
            }
            else
            {
                // The two actors trade parents and slot indices, then each tweens to its new
                // slot's origin.
                Actor tempActor = _target.ActorObject;

                _select.ActorObject.transform.SetParent(_target.transform);
                _target.ActorObject = _select.ActorObject;

                tempActor.transform.SetParent(_select.transform);
                _select.ActorObject = tempActor;

                _target.ActorObject.SetSlotIndex(_target.SlotIndex);
                _select.ActorObject.SetSlotIndex(_select.SlotIndex);

                SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Switch_bubble");

                _target.ActorObject.ActorRectTransform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
                {
                    _target.ActorObject.ActorRectTransform.DOScale(SCALE_SIZE, 0.2f).SetEase(animationCurveReturn_);
                });

                // Only the select side's tween resets the click data. Both tweens are 0.15 s long,
                // so they end together.
                _select.ActorObject.ActorRectTransform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
                {
                    _select.ActorObject.ActorRectTransform.DOScale(SCALE_SIZE, 0.2f).SetEase(animationCurveReturn_);
                    ResetClickData();
                });
            }
        }
        else
        {
            // The actor moves into the empty slot and the selected slot is left empty.
            _select.ActorObject.transform.SetParent(_target.transform);
            _target.ActorObject = _select.ActorObject;
            _target.ActorObject.SetSlotIndex(_target.SlotIndex);
            _select.ActorObject = null;

            _target.ActorObject.ActorRectTransform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(()=>
            {
                _target.ActorObject.ActorRectTransform.DOScale(SCALE_SIZE, 0.2f).SetEase(animationCurveReturn_);
                ResetClickData();
            });
        }
    }

    /// <summary>
    /// After 0.4 s the effect flies for 0.5 s to the level lamp, converted from screen to world
    /// space. On arrival, experience for grade minus one is added and the effect is hidden so its
    /// pool can reuse it.
    /// </summary>
    void MergeEffectAction(int _grade, GameObject _effect)
    {
        DOTween.Sequence().AppendInterval(0.4f).OnComplete(() =>
        {
            Vector3 targetPos = Camera.main.ScreenToWorldPoint(GameUIManager.Instance_.levelLampPosition);
            _effect.transform.DOMove(targetPos, 0.5f).OnComplete(() =>
            {
                GameDataManager.Instance.MergeZombiePlayerExp(_grade - 1);
                GameUIManager.Instance_.UpdatePlayerExp();
                GameUIManager.Instance_.MergeExprienceEffectPlay();
                _effect.SetActive(false);
            });
        });
    }

    /// <summary>
    /// New actors are released to the pool parent immediately and added to the pool, ready for
    /// GetChildActor.
    /// </summary>
    Actor CreateInstantiateActor()
    {
        Actor actorTemp = ResourcesManager.Instance.InstantiateGameObject(Defines.StringData.ACTOR_PREFAB) as Actor;
        actorTemp.DisableActor(actorParentTransform_);
        onBoardActorList_.Add(actorTemp);
        return actorTemp;
    }

    /// <summary>
    /// Effects are created inactive, which is how GetGameEffect tells free pool entries from busy
    /// ones.
    /// </summary>
    GameObject EffectInstantiate(string _effectName, Transform _parent)
    {
        GameObject objectTemp = ResourcesManager.Instance.InstantiateGameObject(_effectName) as GameObject;
        objectTemp.transform.SetParent(_parent);
        objectTemp.transform.localPosition = Vector3.zero;
        objectTemp.transform.localRotation = Quaternion.Euler(Vector3.zero);
        objectTemp.SetActive(false);

        return objectTemp;
    }

    /// <summary>
    /// Returns the first inactive effect for the name and activates it at _pos. If all are active,
    /// one more is created and kept in the pool. Unknown names return null.
    /// </summary>
    public GameObject GetGameEffect(string _effectName, Vector3 _pos)    //생성된 이펙트가 있으면 가져다 쓴다. 없으면 만든다.
    {
        GameObject effectTemp = null;
        List<GameObject> effectList = null;

        if( true == onActorEffectList_.TryGetValue( _effectName, out effectList ) )
        {
            effectTemp = effectList.Find( c => c.activeSelf == false );

            if ( null != effectTemp )
            {
                effectTemp.transform.position = _pos;
                effectTemp.SetActive(true);
            }
            else
            {
                effectTemp = EffectInstantiate(_effectName, EffectParentTransform_);
                effectList.Add(effectTemp);
                effectTemp.transform.position = _pos;
                effectTemp.SetActive(true);
            }
        }
        
        return effectTemp;
    }

    /// <summary>
    /// Returns the first actor whose IsUse is false, or creates a new one. The pool never shrinks.
    /// </summary>
    Actor GetChildActor()
    {
        Actor actor = onBoardActorList_.Find(c => c.IsUse == false);

        if (null == actor)
        {
            actor = CreateInstantiateActor();
        }
        return actor;
    }

    /// <summary>
    /// A single touch with nothing selected hit-tests the slots. A tube slot only drops its tube.
    /// An occupied slot starts a drag, with a clone unless the actor is on the track. An empty slot
    /// is ignored. Lifting all fingers ends the drag.
    /// </summary>
    void InputProcess()
    {
        if (Input.touchCount == 1)
        {
            inputProcess_ = true;
        }
        // After the first single touch, inputProcess_ stays true; IsNoneInputTime stays the start time.

        if (Input.touchCount == 1 && null == selectSlot_)   //터지체크를 했을때 선택된 슬롯이 이미 있으면 안함
        {
            Vector3 inputPosition = Input.mousePosition;    

            selectSlot_ = IsSlotBoundCheck(inputPosition);

            if (null != selectSlot_) //만약 선택된 슬롯이 있을때 
            {
                if( selectSlot_.IsActor )
                {
                    // Tapping a slot that shows a tube only reveals the actor. The selection is
                    // cleared when the scale tween ends, so no drag starts from that tap.
                    if( selectSlot_.IsTubeImage )   //실제 엑터가 있으면서 튜브 형태엑터가 올라가 있는 경우
                    {
                        selectSlot_.TubeImageVisible( false );
                        selectSlot_.ActorObject.ActorRectTransform.DOScale(SCALE_SIZE, 0.2f).SetEase(animationCurveReturn_).OnComplete( () => 
                        {
                            selectSlot_ = null;
                        }) ;
                    }
                    else
                    {
                        inputActorCheck_ = true;

                        // An on-track actor gets no clone, which Update later reads as a recall
                        // drag.
                        if (!selectSlot_.ActorOnTrack)
                        {
                            //가이드 중 캐릭 합치기 단계에서는 지정된 슬롯의 엑터만 선택할 수 있다.
                            if (GameDataManager.Instance.IsGuide &&
                                (GameDataManager.Instance.GuideStep == 2 ||
                                 (GameDataManager.Instance.GuideStep == 4 &&
                                  GameUIManager.Instance_.GetPlayGuidePopup.guide4Page_ == 1)))
                            {
                                // In these guide steps only the actor in slot 2 can be picked up.
                                if (selectSlot_.SlotIndex == 2)
                                {
                                    cloneActor_ = GetChildActor();
                                    cloneActor_.SetSelectActorMove(selectSlot_.ActorObject);

                                    selectSlot_.SelectClickSlot(true);

                                    // Highlights every other stand-by actor of the same grade that
                                    // is not on the track, showing which slots would merge.
                                    CompareSlotList_ = standBySlotList_.FindAll(c => c != selectSlot_ &&
                                                                                      c.IsActor &&
                                                                                      !c.ActorOnTrack &&
                                                                                      c.ActorObject.ActorInfo.grade_ == selectSlot_.ActorObject.ActorInfo.grade_);

                                    for (int i = 0; i < CompareSlotList_.Count; i++)
                                        CompareSlotList_[i].ActorCompareEffectPlay();
                                }
                                else
                                {
                                    selectSlot_ = null;
                                }
                            }
                            else
                            {
                                //선택된 슬롯에 있는 엑터정보를 가지고 클론된 엑터를 만든다.
                                cloneActor_ = GetChildActor();
                                cloneActor_.SetSelectActorMove(selectSlot_.ActorObject);

                                selectSlot_.SelectClickSlot(true);

                                //선택된 슬롯을 제외한 모든 슬롯
                                CompareSlotList_ = standBySlotList_.FindAll(c => c != selectSlot_ &&
                                                                                  c.IsActor &&
                                                                                  !c.ActorOnTrack &&
                                                                                  c.ActorObject.ActorInfo.grade_ == selectSlot_.ActorObject.ActorInfo.grade_);

                                for (int i = 0; i < CompareSlotList_.Count; i++)
                                    CompareSlotList_[i].ActorCompareEffectPlay();
                                // The trash can animates only outside the guide, since the guide
                                // gives no way to trash.
                                if( !GameDataManager.Instance.IsGuide ) 
                                    GameUIManager.Instance_.TrashCanAnimatorPlay();
                            }
                        }

                        // Only a fresh pick stores the touch-down point. A tube tap or an empty
                        // slot leaves it unchanged.
                        clickPosition_ = Input.mousePosition;   //엑터의 클릭당시 포지션    
                    }
                }
                else
                {
                    selectSlot_ = null;
                }
            }
        }
        else if( (Input.touchCount == 0 && inputActorCheck_  )  ) //엑터의 클론이 클릭된 상태에서 손을 떗을때 override
        {
            inputActorCheck_ = false;
            clickPosition_ = Input.mousePosition;
        }
    }

    /// <summary>
    /// Moves the origin to the screen centre, with integer halves of the size, and converts the
    /// point. It then returns the first active slot whose IsBoundCheck accepts it, or null. On a
    /// 1080 by 1920 screen a touch at (540, 960) becomes (0, 0) before conversion.
    /// </summary>
    StandBySlot IsSlotBoundCheck(Vector3 _inputPos)
    {
        _inputPos.x = _inputPos.x - (Screen.width / 2);
        _inputPos.y = _inputPos.y - (Screen.height / 2);
        Defines.Utils.LocalPositionToScreenPosition(ref _inputPos);
        List<StandBySlot> activeList = standBySlotList_.FindAll(c => c.isActiveAndEnabled == true);  //현재 활성화된 슬롯

        for (int i = 0; i < activeList.Count; i++)      //슬롯의 위치가 같은 경우에는 어색하게 보이거나 예외가 발생하기에 rrect bound검색을 통해서 가까이에 있는 슬롯에 대해서만 처리 
        {
            if (activeList[i].IsBoundCheck(_inputPos))  //캐릭터 클릭시 슬롯의 범위 내 인지 체크를 통해서 슬롯을 반환 해준다.
            {
                return activeList[i];
            }
        }

        return null;
    }

    bool IsOnTrackActor(Vector3 _inputPos)
    {
        // While guide popup 2 is open, no release counts as a track drop.
        if (GameDataManager.Instance.IsGuide && GameUIManager.Instance_.GetPlayGuidePopup.GetPopupOpenIndex() == 2)
            return false;

        _inputPos.x = _inputPos.x - (Screen.width / 2);
        _inputPos.y = _inputPos.y - (Screen.height / 2);
        Defines.Utils.LocalPositionToScreenPosition(ref _inputPos);
        // Uses strict inequalities around the centre of TrackBound_, so a point exactly on an edge
        // is outside.
        if (TrackBound_.x - (TrackBound_.width / 2) < _inputPos.x &&
           TrackBound_.x + (TrackBound_.width / 2) > _inputPos.x &&
           TrackBound_.y - (TrackBound_.height / 2) < _inputPos.y &&
           TrackBound_.y + (TrackBound_.height / 2) > _inputPos.y)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsEmptySlot()
    {
        // True when any active slot has neither an actor nor a showing tube.
        return standBySlotList_.FindAll(slot => slot.isActiveAndEnabled == true && !slot.IsActor && !slot.IsTubeImage).Count != 0 ? true : false;
    }

    /// <summary>
    /// Picks a random empty slot. With _btn the actor appears at once and scales in. By default a
    /// type-0 tube drops from y 9 to 0.59 over 0.35 s and the actor is set when it lands. With
    /// _shop a type-1 tube shows and the actor is set at once. Returns the slot, or null if none is
    /// empty.
    /// </summary>
    public StandBySlot ActorRandomSlotGenerate(int _grade = 1 , bool _shop = false , bool _btn = false)
    {
        List<StandBySlot> emptySlot = standBySlotList_.FindAll(slot => slot.isActiveAndEnabled == true && !slot.IsActor && !slot.IsTubeImage);

        if(emptySlot.Count > 0)
        {
            // The int overload of Random.Range excludes the maximum, so any index of emptySlot can
            // be chosen.
            int slotRand = Random.Range(0, emptySlot.Count);
            
            if(true == _btn )
            {
                Defines.ActorData actorTemp = GameDataManager.Instance.GetActorInformationData(_grade);
                emptySlot[slotRand].SetStandByActor(GetChildActor(), actorTemp);
                emptySlot[ slotRand ].ActorObject.ActorRectTransform.DOScale( SCALE_SIZE, 0.2f ).SetEase( animationCurveReturn_ );
            }
            else if ( false == _shop )
            {
                emptySlot[slotRand].TubeRectTransform.anchoredPosition = new Vector2(emptySlot[slotRand].TubeRectTransform.anchoredPosition.x, 9.0f);

                emptySlot[slotRand].TubeImageVisible(true,0);

                emptySlot[slotRand].TubeRectTransform.DOLocalMoveY(0.59f, 0.35f).OnComplete( () => 
                {
                    Defines.ActorData actorTemp = GameDataManager.Instance.GetActorInformationData(_grade);
                    emptySlot[slotRand].SetStandByActor(GetChildActor(), actorTemp);
                });
            }
            else
            {
                emptySlot[slotRand].TubeImageVisible(true, 1);
                Defines.ActorData actorTemp = GameDataManager.Instance.GetActorInformationData(_grade);
                emptySlot[slotRand].SetStandByActor(GetChildActor(), actorTemp);
            }

            // The achievement is counted at spawn, before a delayed actor has landed.
            AchievementCheck(_grade);

            return emptySlot[slotRand];
        }

        return null;
    }

    /// <summary>
    /// Drops a type-2 tube into a random empty slot like the default spawn and lowers the golden
    /// count by one. With no empty slot nothing changes and null is returned.
    /// </summary>
    public StandBySlot ActorSlotGoledGenerate(int _grade = 1)
    {
        List<StandBySlot> emptySlot = standBySlotList_.FindAll(slot => slot.isActiveAndEnabled == true && !slot.IsActor && !slot.IsTubeImage);

        if (emptySlot.Count > 0)
        {
            int slotRand = Random.Range(0, emptySlot.Count);
            emptySlot[slotRand].TubeImageVisible(true, 2);

            emptySlot[slotRand].TubeRectTransform.anchoredPosition = new Vector2(emptySlot[slotRand].TubeRectTransform.anchoredPosition.x, 9.0f);

            emptySlot[slotRand].TubeRectTransform.DOLocalMoveY(0.59f, 0.35f).OnComplete(() =>
            {
                Defines.ActorData actorTemp = GameDataManager.Instance.GetActorInformationData(_grade);
                emptySlot[slotRand].SetStandByActor(GetChildActor(), actorTemp);
            });

            AchievementCheck(_grade);

            GameDataManager.Instance.PlayerGoldenTubeCount--;

            return emptySlot[slotRand];
        }
        return null;
    }

    /// <summary>
    /// Drops a type-0 tube into the slot with the given index and always fills it with a grade 2
    /// actor when the tube lands.
    /// </summary>
    public StandBySlot ActorGuideTubeGenerate(int _slotIdx)
    {
        StandBySlot emptySlot = standBySlotList_.Find(slot => slot.SlotIndex == _slotIdx);
        emptySlot.TubeImageVisible(true, 0);

        emptySlot.TubeRectTransform.anchoredPosition = new Vector2(emptySlot.TubeRectTransform.anchoredPosition.x, 9.0f);

        emptySlot.TubeRectTransform.DOLocalMoveY(0.59f, 0.35f).OnComplete(() =>
        {
            Defines.ActorData actorTemp = GameDataManager.Instance.GetActorInformationData(2);
            emptySlot.SetStandByActor(GetChildActor(), actorTemp);
        });

        return emptySlot;
    }

    /// <summary>
    /// Places a grade 1 actor at once in slot 1, or in slot 2 if slot 1 already holds one, and
    /// scales it in.
    /// </summary>
    public StandBySlot ActorGuideSlotGenerate()
    {
        StandBySlot emptySlot = standBySlotList_.Find(slot => slot.SlotIndex == 1);
        if (emptySlot.ActorObject != null)
            emptySlot = standBySlotList_.Find(slot => slot.SlotIndex == 2);

        Defines.ActorData actorTemp = GameDataManager.Instance.GetActorInformationData(1);
        emptySlot.SetStandByActor(GetChildActor(), actorTemp);

        emptySlot.ActorObject.ActorRectTransform.DOScale(SCALE_SIZE, 0.2f).SetEase(animationCurveReturn_);

        return emptySlot;
    }

    public void UpdateTrackSlot()      //슬롯 갯수를 결정
    {
        // Nothing is laid out until the level data is loaded.
        if (null == currentLevelInfo_) return;

        int incub = currentLevelInfo_.IncubatorCount_;
        // The number of positions returned for the incubator count sets how many slots are shown.
        // With 6 positions, slots 1 to 6 are placed and the other nine are hidden.
        List<Defines.SlotPositionData> slotPositionList = GameDataManager.Instance.GetSlotOpenPositionData(incub);

        for (int i = 0; i < standBySlotList_.Count; i++)    //기 생성된 슬롯을 제한된 갯수만큼만 보여주도록 설정한다.
        {
            if (i < slotPositionList.Count)
            {
                standBySlotList_[i].gameObject.SetActive(true);
                standBySlotList_[i].transform.localPosition = slotPositionList[i].slotPosition_;
                standBySlotList_[i].InitSlot(i + 1, slotPositionList[i].slotDepth_);
            }
            else
            {
                standBySlotList_[i].gameObject.SetActive(false);
            }
        }

        trackSlotList_.Clear();
        for (int i = 0; i < trackSlot_.Length; i++)
        {
            // The first trackCount_ track slots are shown and collected. A trackCount_ of 0 leaves
            // trackSlotList_ empty, which TrackOnSlotTextUpdate cannot handle.
            if( i < currentLevelInfo_.trackCount_ )
            {
                trackSlot_[i].SetVisibleSlot(true, false);
                trackSlotList_.Add( trackSlot_[ i ] );
            }
            else
            {
                trackSlot_[ i ].SetVisibleSlot( false, false );
            }
        }

        // Sorted by ascending local y, so index 0, where the count text goes, is the lowest shown
        // slot.
        trackSlotList_.Sort( (a, b) => a.transform.localPosition.y.CompareTo( b.transform.localPosition.y ) );
        
        TrackOnSlotTextUpdate(currentLevelInfo_.trackCount_);
    }

    public void UpdateTrackSlotColor()
    {
        // A working level above 0 selects entry level minus one from both color arrays. Level 0 or
        // below uses fixed greys.
        int workingLevel = GameDataManager.Instance.CurrentPlayerWorkingLevel;
        if(workingLevel > 0)
        {
            for (int i = 0; i < TrackSlotSpriteList_.Count; i++)
                TrackSlotSpriteList_[i].color = shopItemColor_[workingLevel - 1];

            for (int i = 0; i < TrackSlotTextMeshList_.Count; i++)
                TrackSlotTextMeshList_[i].color = shopItemColor_[workingLevel - 1];

            TrackLineColor_.color = ingameLineColor_[workingLevel - 1];
        }
        else
        {
            for (int i = 0; i < TrackSlotSpriteList_.Count; i++)
                TrackSlotSpriteList_[i].color = new Color(0.694f, 0.694f, 0.694f, 1f);

            for (int i = 0; i < TrackSlotTextMeshList_.Count; i++)
                TrackSlotTextMeshList_[i].color = new Color(0.694f, 0.694f, 0.694f, 1f);

            TrackLineColor_.color = new Color(0.25f, 0.25f, 0.25f, 1f);
        }
    }

    /// <summary>
    /// Lights the first _actorCount markers of _maxCount and clears the rest. For example, 2 of 4
    /// lights markers 0 and 1. trackSlotList_ must hold at least _maxCount entries.
    /// </summary>
    void UpdateActorSlot(int _actorCount , int _maxCount)
    {
        for (int i = 0; i < _maxCount; i++)
        {
            if (_actorCount - 1 >= i)
            {
                trackSlotList_[i].VisibleTrackOn(true);
            } 
            else
            {
                trackSlotList_[i].VisibleTrackOn(false);
            }
        }
    }

    /// <summary>
    /// Writes "running/limit", for example "2/4", on the lowest slot, then updates the markers to
    /// match. _active is not read.
    /// </summary>
    void TrackOnSlotTextUpdate(int _trackCount , bool _active = false)
    {
        int remainingCount = onBoardActorList_.FindAll(c => c.IsRunning == true).Count;
        string trackText = string.Format("{0}/{1}", remainingCount, _trackCount);       //현제 보드에 있는 엑터 / 트랙 제한갯수
        trackSlotList_[0].TrackOnSlotText(trackText);
        UpdateActorSlot(remainingCount, _trackCount);
    }

    /// <summary>
    /// Asks every running actor to recompute its speed, for example after a time bonus changes.
    /// </summary>
    public void ActorTimeRatioConfirm()   //아이템 연관
    {
        //현재 경주중인 엑터
        List<Actor> actorList = onBoardActorList_.FindAll(c => c.IsRunning == true);

        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].RaceSpeedUpdate();
        }

    }

    public void StartPositionAnimation()
    {
        // Both animators are disabled during setup, so they are enabled only on first use before
        // replaying.
        if(false == startPositionAnimator_.enabled )
            startPositionAnimator_.enabled = true;

        startPositionAnimator_.Play(0);
    }

    public void EndPositionAnimation()
    {
        if (false == endPositionAnimator_.enabled )
            endPositionAnimator_.enabled = true;

        endPositionAnimator_.Play(0);
    }

    /// <summary>
    /// Counts a reached grade only once the highest grade is at least 7. Grades 4, 7, 11, 15, 19,
    /// 23, 27 and 30 map to counters 0 to 7, and other grades are ignored. It is called with the
    /// spawn grade and with the merged grade.
    /// </summary>
    public void AchievementCheck(int _grade)
    {
        if(GameDataManager.Instance.CurrentMaxActorGrade >= 7)
        {
            switch(_grade)
            {
                case 4:
                    GameDataManager.Instance.CurrentAchievement.achiveGetCount_[0]++;
                    break;
                case 7:
                    GameDataManager.Instance.CurrentAchievement.achiveGetCount_[1]++;
                    break;
                case 11:
                    GameDataManager.Instance.CurrentAchievement.achiveGetCount_[2]++;
                    break;
                case 15:
                    GameDataManager.Instance.CurrentAchievement.achiveGetCount_[3]++;
                    break;
                case 19:
                    GameDataManager.Instance.CurrentAchievement.achiveGetCount_[4]++;
                    break;
                case 23:
                    GameDataManager.Instance.CurrentAchievement.achiveGetCount_[5]++;
                    break;
                case 27:
                    GameDataManager.Instance.CurrentAchievement.achiveGetCount_[6]++;
                    break;
                case 30:
                    GameDataManager.Instance.CurrentAchievement.achiveGetCount_[7]++;
                    break;
            }
        }
    }

    void OnApplicationQuit()
    {
        string TrackingText = string.Format("D{0:0}_Highest_ZombieLevel", GameDataManager.Instance.RetentionCount);
        StateManager.instance_.TrackingEvent(TrackingText, "Level", GameDataManager.Instance.CurrentMaxActorGrade);
        TrackingText = string.Format("D{0:0}_Highest_PlayerLevel", GameDataManager.Instance.RetentionCount);
        StateManager.instance_.TrackingEvent(TrackingText, "Level", GameDataManager.Instance.CurrentPlayerLevel);

        // The quit time saved here is what the offline reward and the retention day count are
        // measured from on the next launch or resume.
        GameDataManager.Instance.QuitDateTime = DateTime.Now;
        GameDataManager.Instance.ZombieMergeDataSave();             //현재 보드상태 저장

        //로컬푸쉬 관련
        GOS_AppHelper.Instance.Rank_BestUpdate( GameDataManager.Instance.TotalPlayerGold.ToString(), null );
        // Id 1234 is the one cancelled on resume in OnApplicationPause.
        GOS_AppHelper.Instance.LocalPushSend( 21600, 1234, $"Offline reward is full. Let's play!!!", string.Empty );
    }
    
    void OnApplicationPause(bool pause)
    {
        // Pausing saves and schedules the notification just as quitting does, so a paused app
        // killed by the system keeps its board.
        if( pause )
        {
            string TrackingText = string.Format("D{0:0}_Highest_ZombieLevel", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(TrackingText, "Level", GameDataManager.Instance.CurrentMaxActorGrade);
            TrackingText = string.Format("D{0:0}_Highest_PlayerLevel", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(TrackingText, "Level", GameDataManager.Instance.CurrentPlayerLevel);

            GameDataManager.Instance.QuitDateTime = System.DateTime.Now;
            GameDataManager.Instance.ZombieMergeDataSave();             //현재 보드상태 저장

            //로컬푸쉬 관련
            GOS_AppHelper.Instance.Rank_BestUpdate( GameDataManager.Instance.TotalPlayerGold.ToString(), null );
            GOS_AppHelper.Instance.LocalPushSend( 21600, 1234, $"Offline reward is full. Let's play!!!", string.Empty );
        }
        else 
        {
            // On resume outside the guide, the same 300 second minimum and 3 hour cap apply as on
            // launch, and the pending notification is cancelled.
            if( false == GameDataManager.Instance.IsGuide )
            { 
                TimeSpan offlineTime = System.DateTime.Now - GameDataManager.Instance.QuitDateTime;

                // 앱 재 실행 시 오프라인 보상 계산
                if (offlineTime.TotalSeconds >= 300.0f)
                {
                    double offlineTimeSec = 0.0f;
                    if (offlineTime.TotalSeconds > 3 * 3600.0f)
                    {
                        offlineTimeSec = 3 * 3600.0f;
                    }
                    else
                    {
                        offlineTimeSec = offlineTime.TotalSeconds;
                    }

                    if (CurrentTrackActor.Count > 0)
                    {
                        GameUIManager.Instance_.OfflineRewardPopup(offlineTimeSec);
                    }
                }

                //로컬푸쉬 관련
                GOS_AppHelper.Instance.LocalPushCancel( 1234 );
            }
        }
    }

    /// <summary>
    /// The Android back key closes the more-games view if it is open, otherwise closes all popups,
    /// and otherwise quits. Update calls it before its popup check, so it works while a popup is
    /// open.
    /// </summary>
    void ApplicationQuit()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (true == Input.GetKeyDown(KeyCode.Escape))
            {
                if (true == GOS_AppHelper.Instance.isShowMoreGame)
                {
                    GOS_AppHelper.Instance.Close_MoreGame();
                }
                else if (true == GameUIManager.Instance_.IsPopup)
                {
                    GameUIManager.Instance_.AllPopupClose();
                }
                else
                {
                    Application.Quit();
                }
            }
        }
    }
}
