/*
 * Holds the player's saved progress and the static game tables in one lazily created singleton
 * that survives scene loads. InitDataManger is the entry point. It either loads three binary save
 * files or creates fresh ones on first launch, then adds reserved gold and gems to the balances.
 * After that it parses five data tables into lists and derives the working-line ratio, the energy
 * bonus and the platform's store product map. Most properties and methods read or change the
 * shared player_ record, so InitDataManger must run before them, and SavePlayerData writes
 * player_, gameInfo_ and achievement_ back to disk.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using System.Globalization;

public class GameDataManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the Instance getter and null until that getter is first used.
    /// </summary>
    private static GameDataManager instance_ = null;

    /// <summary>
    /// Null until InitDataManger loads or creates it; most properties and methods below dereference
    /// it without a check.
    /// </summary>
    private Defines.PlayerCurrentData player_ = null;
    private Defines.GameInfoData gameInfo_ = null;
    private Defines.AchievementData achievement_ = null;

    // 슬롯 위치 셋팅 리스트
    private List<Defines.SlotPositionData> slotPositionList_ = new List<Defines.SlotPositionData>();
    // 좀비 정보 리스트
    private List<Defines.ActorData> zombieActorList_ = new List<Defines.ActorData>();
    // 플레이어 레벨 회득 보상, 슬롯 정보 리스트
    private List<Defines.PlayerLevelData> playerLevelList_ = new List<Defines.PlayerLevelData>();
    // 일일 퀘스트
    private List<Defines.QuestData> questList_ = new List<Defines.QuestData>();
    // 상점 구매 아이템 정보
    private List<Defines.ShopItemData> shopItemList_ = new List<Defines.ShopItemData>();

    /// <summary>
    /// FreeActorFalse clears freeActor_, stores Unity's game time in freeActorTime_ and replaces
    /// the 300-second default of freeActorKeepTime_ with a random value.
    /// </summary>
    public bool freeActor_ = false;
    public float freeUpgradeTime_ = 0.0f;
    public float freeActorTime_ = 0.0f;
    public float freeActorKeepTime_ = 300.0f;

    public int shopAdsCount = 0;


    /// <summary>
    /// NonSerialized keeps Unity from serializing this public field, so the initializer value is
    /// not replaced by a stored inspector value.
    /// </summary>
    [System.NonSerialized]
    public string NowServer = "live";

    /// <summary>
    /// Base multiplier from WorkinglineLevelRatio, raised by 5 while the energy bonus runs;
    /// EnergyBonusUpdate keeps the two in step.
    /// </summary>
    public float workingLevelRatio = 1f;
    public bool speedUpBottom_ = false;
    public bool goldenBottom_ = false;
    public bool earningsBottom_ = false;

    /// <summary>
    /// Records whether the +5 energy bonus is currently included in workingLevelRatio, so
    /// EnergyBonusUpdate adds it once and removes it once per bonus period.
    /// </summary>
    public bool energyBonusTime_ = false;
 
    /// <summary>
    /// Filled once by SetInAppPurchashing with the product IDs for the current platform; it stays
    /// empty on platforms other than iOS and Android.
    /// </summary>
    private Dictionary<string, bool> iapPurchasing_ = new Dictionary<string, bool>();

    public List<Defines.ActorData> ZombieActorList { get { return zombieActorList_; } }

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made by callers show up here.
    /// </summary>
    public Dictionary<string, bool> IAPList { get { return iapPurchasing_; } }

    public static GameDataManager Instance
    {
        get
        {
            // The first access creates a host GameObject and marks it DontDestroyOnLoad, so every
            // scene shares this one set of data.
            if (instance_ == null)
            {
                GameObject hObj = new GameObject();
                hObj.name = "GameDataManager";
                instance_ = hObj.AddComponent<GameDataManager>();
                DontDestroyOnLoad(hObj);
            }
            return instance_;
        }
    }

    /// <summary>
    /// Becomes true through GamePolicyAccpet; it is only stored on disk by a later SavePlayerData.
    /// </summary>
    public bool IsPolicyAccept { get { return player_.isPolicy_; } }

    public bool IsSound
    {
        get { return player_.sound_; }
        set { player_.sound_ = value; }
    }

    public bool IsMusic
    {
        get { return player_.music_; }
        set { player_.music_ = value; } 
    }

    public int CurrentPlayerLevel
    {
        get { return player_.playerLv_; }
    }
    public double CurrentPlayerGem
    {
        get { return player_.currentGem_; }
        set { player_.currentGem_ = value; }
    }

    public double CurrentPlayerGold
    {
        get { return player_.currentGold_; }
        set { player_.currentGold_ = value; }
    }

    public double CurrentPlayerExp
    {
        get { return player_.currentExp_; }
    }

    public double ReservationGem
    {
        get { return player_.reservationGem_;  }
        set { player_.reservationGem_ = value; }
    }

    public double ReservationGold
    {
        get { return player_.reservationGold_; }
        set { player_.reservationGold_ = value; }
    }

    public float CurrentTimeBonusRatio
    {
        get { return player_.timeBonusRatio_; }
    }

    public int CurrentMaxActorGrade {
        get { return player_.currentMaxActor_; }
        set { player_.currentMaxActor_ = value; }
    }

    public DateTime QuitDateTime {
        get { return player_.exitTime_;    }
        set { player_.exitTime_ = value; }
    }

    public Defines.AchievementData CurrentAchievement {
        get { return achievement_; }
    }

    public int CurrentPlayerWorkingLevel
    {
        get { return player_.workinglineLevel_; }
        set
        {
            player_.workinglineLevel_ = value;
            // Values above 10 are cut back after assignment, e.g. setting 12 stores 10; values
            // below 0 are not clamped.
            if (player_.workinglineLevel_ > 10)
            {
                player_.workinglineLevel_ = 10;
            }

        }
    }

    public int CurrentPlayerDiscountLevel
    {
        get { return player_.discountLevel_; }
        set
        {
            player_.discountLevel_ = value;
            // Same upper bound of 10 as the working-line level; DiscountLevelRatio reads this
            // level to pick a shop row.
            if (player_.discountLevel_ > 10)
            {
                player_.discountLevel_ = 10;
            }
        }
    }

    public double TotalPlayerGold
    {
        get { return player_.totalPlayerGold_; }
    }

    public int FreeLuckydrawCount
    {
        get { return player_.freeLuckydrawCount_; }

        set {
            player_.freeLuckydrawCount_ = value;
            // Clamped to MAX_WATCH_SLOT_COUNT, which is also the limit at which LuckydrawTime
            // stops crediting draws.
            if (player_.freeLuckydrawCount_ > Defines.CommonValue.MAX_WATCH_SLOT_COUNT)
            {
                player_.freeLuckydrawCount_ = Defines.CommonValue.MAX_WATCH_SLOT_COUNT;
            }
        }
    }

    public int ShopInteradCount {
        get { return player_.interad_;  }
    }

    public int PlayerGoldenTubeCount
    {
        get { return player_.bonusGoldenTube_; }
        set { player_.bonusGoldenTube_ = value; }
    }
    
    public bool IsGuide
    {
        get { return player_.isCompleteGuidePhase1_; }
        set { player_.isCompleteGuidePhase1_ = value; }
    }

    public int GuideStep
    {
        get { return player_.guideStep_; }
        set { player_.guideStep_ = value; }
    }

    public bool IsNoAds
    {
        // True when the server config turned ads off or the player bought no-ads; only when ads
        // are on and nothing was bought is it false.
        get { return !player_.adsOn_Off_ ? true : (player_.buyNoAds_ ? true : false); }
    }

    public int RetentionCount
    {
        get { return player_.retentionCount_; }
        set { player_.retentionCount_ = value; }
    }

    public bool Daily1Complete
    {
        get { return player_.daily1Complete_; }
        set { player_.daily1Complete_ = value; }
    }

    public bool Daily2Complete
    {
        get { return player_.daily2Complete_; }
        set { player_.daily2Complete_ = value; }
    }

    public bool IsReview
    {
        get { return player_.isReview_;  }
    }

    /// <summary>
    /// The live list that GameProcessInformationSave clears and refills from the board.
    /// </summary>
    public List<Defines.ActorSaveData> GetSaveActorData
    {
        get { return gameInfo_.ActorSaveList_; }
    }
    //게임 초기에 필요한 데이터를 외부 문서에서 읽어온다.
    public void InitDataManger(bool _delete = false)
    {
        // DeleteAll also removes the FirstStart key, so the else branch below then overwrites the
        // save files with fresh default data.
        if (_delete)
        {
            PlayerPrefs.DeleteAll();
        }
      
        // FirstStart marks that the save files were written once. LoadPlayerData opens them with
        // FileMode.Open, which throws if a file is missing, so it runs only after a first save.
        if (PlayerPrefs.HasKey("FirstStart"))
        {
            //모든 데이터 로딩
            LoadPlayerData();
            //갱신되기 전에 예약되어있는 재화의 처리들을 가져온다.
        }
        else
        {
            PlayerPrefs.SetInt("FirstStart", 0);
            // With true, SavePlayerData builds new default objects before writing them, which also
            // gives player_ a value for the lines below.
            SavePlayerData(true);
        }

        // Purchases are credited as reservations and folded in here at startup, then cleared so
        // they are not added twice; e.g. 180 reserved gems plus 20 owned gives 200.
        player_.currentGold_ += ReservationGold;
        player_.currentGem_ += ReservationGem;
        ReservationGold = 0;
        ReservationGem = 0;


        // 테이블 정보 가져오기
        PlayerAccountLevel_DataTable datatable = new PlayerAccountLevel_DataTable();
        ZombieLevel_DataTable zombieLevelData = new ZombieLevel_DataTable();
        SlotPosition_DataTable standbySlotData = new SlotPosition_DataTable();
        Quest_DataTable questData = new Quest_DataTable();
        ShopItem_DataTable shopItemData = new ShopItem_DataTable();

        // Each table is loaded before its rows are copied into the lists below.
        datatable.Load();
        zombieLevelData.Load();
        standbySlotData.Load();
        questData.Load();
        shopItemData.Load();

        //가져온 데이테의 정보를 리시트에 넣어준다.
        PlayerLevelInformation(datatable);
        SlotPositionData(standbySlotData);
        ActorInfomationData(zombieLevelData);
        QuestNAchievementData(questData);
        ShopItemInformation(shopItemData);
        // UpdateWalkingLevelRatio needs the shop rows parsed just above and must run before
        // EnergyBonusUpdate, which adds its +5 on top of the base ratio set here.
        UpdateWalkingLevelRatio();
        EnergyBonusUpdate();
        // InitDataManger is for one call per instance: SetInAppPurchashing uses Dictionary.Add,
        // which throws on a key already present, and the parsers append rows without clearing the
        // lists.
        SetInAppPurchashing();
    }
    //좀비를 병합할때 좀비 외에 다른 정보도 세이브시켜준다.
    public void ZombieMergeDataSave()
    {
        // The board state is copied into gameInfo_ first so that the save right after it writes
        // the current actor positions.
        GameProcessInformationSave();
        SavePlayerData();
    }

    public void UpdateWalkingLevelRatio()
    {
        workingLevelRatio = WorkinglineLevelRatio();
    }

    private void SetInAppPurchashing()
    {
        // The IDs differ only by a platform suffix, the same one GetShopProductID appends and
        // BuyIAPCheck compares against.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            iapPurchasing_.Add("mergezombies.30gems.ios", true);
            iapPurchasing_.Add("mergezombies.180gems.ios", true);
            iapPurchasing_.Add("mergezombies.420gems.ios", true);
            iapPurchasing_.Add("mergezombies.960gems.ios", true);


            iapPurchasing_.Add("mergezombies.2550gems.ios", true);
            iapPurchasing_.Add("mergezombies.5700gems.ios", true);

            iapPurchasing_.Add("mergezombies.package1.ios", true);
            iapPurchasing_.Add("mergezombies.noads.ios", false);

        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            iapPurchasing_.Add("mergezombies.30gems.aos", true);
            iapPurchasing_.Add("mergezombies.180gems.aos", true);
            iapPurchasing_.Add("mergezombies.420gems.aos", true);
            iapPurchasing_.Add("mergezombies.960gems.aos", true);
 

            iapPurchasing_.Add("mergezombies.2550gems.aos", true);
            iapPurchasing_.Add("mergezombies.5700gems.aos", true);

            iapPurchasing_.Add("mergezombies.package1.aos", true);
            iapPurchasing_.Add("mergezombies.noads.aos", false);
        }
    }


    // 게임 초기 스탠바이 슬롯의 위치  
    private void SlotPositionData(SlotPosition_DataTable _data)
    {
        for (int i = 0; i < _data.GetSize(); ++i)
        {
            Defines.SlotPositionData data = new Defines.SlotPositionData();

            // Table cells arrive as strings and are parsed with the invariant culture, so '.' is
            // the decimal separator on every device locale. The int cast then truncates, e.g.
            // "2.7" gives 2, and a cell that is not a number makes Double.Parse throw.
            data.slotID_ = (int)System.Double.Parse(_data.GetSlotOpen(i), CultureInfo.InvariantCulture);
            Vector2 position = new Vector2((float)System.Double.Parse(_data.GetPosX(i), CultureInfo.InvariantCulture), (float)System.Double.Parse(_data.GetPosY(i), CultureInfo.InvariantCulture));
            data.slotPosition_ = position;
            data.slotDepth_ = (int)System.Double.Parse(_data.GetDepth(i), CultureInfo.InvariantCulture);

            slotPositionList_.Add(data);
        }
    }
    // 퀘스트, 업적 초기 데이터
    private void QuestNAchievementData(Quest_DataTable _data)
    {
        for(int i = 0; i < _data.GetSize(); ++i)
        {
            Defines.QuestData data = new Defines.QuestData();
            data.questID_ = (int)System.Double.Parse(_data.GetQuestNum(i), CultureInfo.InvariantCulture);
            // The numeric type is cast straight to the enum; the cast accepts values with no named
            // member.
            data.questType_ = (Defines.QUEST_TYPE)((int)System.Double.Parse(_data.GetQuestType(i), CultureInfo.InvariantCulture));
            data.group_ = (int)System.Double.Parse(_data.GetQuestGroup(i), CultureInfo.InvariantCulture);
            data.description_ = _data.GetQuestDescription(i);
            data.description_kor_ = _data.GetQuestDescription_Kor(i);
            data.rewardType_ = (int)System.Double.Parse(_data.GetQuestRewardType(i), CultureInfo.InvariantCulture);
            data.rewardCount_ = (int)System.Double.Parse(_data.GetQuestRewardCount(i), CultureInfo.InvariantCulture);
            data.goalCount_ = (int)System.Double.Parse(_data.GetGoalCount(i), CultureInfo.InvariantCulture);
      
            questList_.Add(data);
        }


    }
    // 좀비들의 초기 정보
    private void ActorInfomationData(ZombieLevel_DataTable _data)
    {
        for (int i = 0; i < _data.GetSize(); ++i)
        {
            Defines.ActorData actor = new Defines.ActorData();

        
            actor.grade_ = (int)System.Double.Parse(_data.GetZombieLv(i), CultureInfo.InvariantCulture);
            actor.spriteName_ = _data.GetSpriteName(i);
            actor.actorName_ = _data.GetZombieName(i);
            actor.margetExp_ = System.Double.Parse(_data.GetMergeExp(i), CultureInfo.InvariantCulture);
            actor.price_ratio = (float)System.Double.Parse(_data.GetPriceValue(i), CultureInfo.InvariantCulture);
            actor.track_Time_ = (float)System.Double.Parse(_data.GetFinish_Time(i), CultureInfo.InvariantCulture);

            actor.enegy_Sec_ = System.Double.Parse(_data.GetEarning_Sec(i), CultureInfo.InvariantCulture);

            actor.first_Price_ = System.Double.Parse(_data.GetFirstPrice(i), CultureInfo.InvariantCulture);
            actor.unlockedReward_ = System.Double.Parse(_data.GetUnlockedRewards(i), CultureInfo.InvariantCulture);

            actor.quickBuy_ = (int)System.Double.Parse(_data.GetQuickBuy(i), CultureInfo.InvariantCulture);
            actor.freeTube_ = (int)System.Double.Parse(_data.GetFreeTube(i), CultureInfo.InvariantCulture);
            actor.adsBuyLv_ = (int)System.Double.Parse(_data.GetAdsBuyLv(i), CultureInfo.InvariantCulture);

            actor.diamondPrice_ = (int)System.Double.Parse(_data.GetDiamondPrice(i), CultureInfo.InvariantCulture);

            // Colour channels are stored as 0–255 and scaled to Unity's 0–1 range, e.g. 255, 128,
            // 0 becomes (1, about 0.502, 0).
            float r = (float)System.Double.Parse(_data.GetZomColor_R(i), CultureInfo.InvariantCulture);
            float g = (float)System.Double.Parse(_data.GetZomColor_G(i), CultureInfo.InvariantCulture);
            float b = (float)System.Double.Parse(_data.GetZomColor_B(i), CultureInfo.InvariantCulture);
            actor.trailColor_ = new Color(r/255.0f, g/255.0f, b/255.0f);
            zombieActorList_.Add(actor);
        }
    }
    // 플레이어 계정 레벨
    private void PlayerLevelInformation(PlayerAccountLevel_DataTable _data)
    {
        for(int i = 0; i < _data.GetSize(); ++i)
        {
            Defines.PlayerLevelData data = new Defines.PlayerLevelData();

            data.accountLv_ = (int)System.Double.Parse(_data.GetPlayerLv(i), CultureInfo.InvariantCulture);
            data.levelUpExp_ = System.Double.Parse(_data.GetLevelupExp(i), CultureInfo.InvariantCulture);
            data.levelUpReward_ = System.Double.Parse(_data.GetLevelupReward(i), CultureInfo.InvariantCulture);
            data.trackCount_ = (int)System.Double.Parse(_data.GetTrackNum(i), CultureInfo.InvariantCulture);
            data.IncubatorCount_ = (int)System.Double.Parse(_data.GetIncubatorNum(i), CultureInfo.InvariantCulture);
            data.maxOffReward_ = System.Double.Parse(_data.GetMaxOffReward(i), CultureInfo.InvariantCulture);
            playerLevelList_.Add(data);
        }
    }

    // 상점 구매 정보 초기 데이터
    private void ShopItemInformation(ShopItem_DataTable _data)
    {
        for(int i = 0; i < _data.GetSize(); ++i)
        {
            Defines.ShopItemData data = new Defines.ShopItemData();
            data.itemID_ = (int)System.Double.Parse(_data.GetShopNumber(i), CultureInfo.InvariantCulture);
            data.tabCount_ = (int)System.Double.Parse(_data.GetTabNumber(i), CultureInfo.InvariantCulture);
            data.productGroup_ = (int)System.Double.Parse(_data.GetProductGroup(i), CultureInfo.InvariantCulture);
            data.productName_ = _data.GetProductName(i);
            data.productDesc_ = _data.GetProductDescription_Kor(i);
            data.productType_ = (int)System.Double.Parse(_data.GetProductType(i), CultureInfo.InvariantCulture);
            data.productCount_ = (float)System.Double.Parse(_data.GetProductCount(i), CultureInfo.InvariantCulture);
            data.buyType_ = (int)System.Double.Parse(_data.GetBuyType(i), CultureInfo.InvariantCulture);
            data.buyPrice_ = System.Double.Parse(_data.GetBuyPrice(i), CultureInfo.InvariantCulture);

            shopItemList_.Add(data);
        }

    }
    // 앱 초기 서버에서 처리할 부분들.
    public void SetClientAppConfig(int _moreGame, int _review, int _interad, int _ads)
    {
        player_.moregame_ = _moreGame;
        player_.review_ = _review;
        player_.interad_ = _interad;

        // Only the value 1 turns ads on; 0, 2 or any other value turns them off.
        if (_ads == 1)
        {
            player_.adsOn_Off_ = true;
        }
        else
        {
            player_.adsOn_Off_ = false;
        }
    }

    // 슬롯 오픈 조건으로 오픈할 좌표정보 가져오기
    public List<Defines.SlotPositionData>GetSlotOpenPositionData(int _slotOpenCnt)
    {
        // Several slots can share one slotID_, so every matching position is returned, or an empty
        // list when none match.
        return slotPositionList_.FindAll(c => c.slotID_ == _slotOpenCnt);
    }
    // 좀비레벨에 맞는 좀비의 정보를 Get
    public Defines.ActorData GetActorInformationData(int _grade)
    {
        // Returns the first row with that grade or null; MergeZombiePlayerExp reads margetExp_
        // from this result, so the grade it passes must exist in the table.
        return zombieActorList_.Find(c => c.grade_ == _grade);
    }
    // 현재 플레이어 레벨에 맞는 레벨 업 보상 정보 
    public Defines.PlayerLevelData GetPlayerCurrentLevelData()
    {
        return playerLevelList_.Find(c => c.accountLv_ == player_.playerLv_);
    }
    //플레이어 보석 받기 보상 정보 리스트 반환.
    public List<Defines.PlayerLevelData> GetPlayerGemRewardList()
    {
        //현재 가진 플레이어의 레벨을 구함.
        int playerLv = player_.playerLv_;

        // Levels above 40 count as 40 so they fall into the highest group.
        if (player_.playerLv_ > 40)
        {
            playerLv = 40;
        }
        //10단위의 이하는 몫으로 처리한다.
        int levelGroup = playerLv / 10;

        // Integer division groups levels by tens. At level 37 the group is 3, so rows for levels
        // 30–39 with a positive maxOffReward_ are returned; at level 45 the clamp gives group 4,
        // levels 40–49.
        List<Defines.PlayerLevelData> dataList = playerLevelList_.FindAll(c => levelGroup == ( c.accountLv_ / 10) && c.maxOffReward_ > 0);

        return dataList;
    }


    // 플레이어 레벨에 맞는 레벨 업 보상 정보
    public Defines.PlayerLevelData GetPlayerCurrentLevelData(int _lv)
    {
        return playerLevelList_.Find(c => c.accountLv_ == _lv);
    }
    // 탭종류에 따라 구매 아이템 정보 List
    public List<Defines.ShopItemData> GetTabShopItemData(Defines.SHOP_TAB _tab)
    {
        // Items with ID 30 or higher, such as those GetShopProductID maps for 30 and 40, are left
        // out of every tab list.
        return shopItemList_.FindAll(c => c.tabCount_ == (int)_tab && c.itemID_ < 30);
    }
    // 모든 상점 구매 정보
    public Defines.ShopItemData GetShopItemData(int _id)
    {
        return shopItemList_.Find(c => c.itemID_ == _id);
    }

    // 플레이에 퀘스트 종류에 대한 정보 반환
    public List<Defines.QuestData> GetQuestItemList(Defines.QUEST_TYPE _eType)
    {
        return questList_.FindAll(c => c.questType_ == _eType);
    }

    // 플레이어 레벨 업
    public Defines.PlayerLevelData PlayerLevelUP()
    {
        
        // Increments first and undoes it when the level exceeds the row count, which treats levels
        // as numbered from 1 without gaps. With 50 rows, level 50 becomes 51, is set back to 50,
        // and null signals that the top level is reached.
        player_.playerLv_++;
        if (playerLevelList_.Count < player_.playerLv_)
        {
            player_.playerLv_ = playerLevelList_.Count;
            return null;
        }
        return GetPlayerCurrentLevelData();
    }

    public Defines.PlayerLevelData PlayerPrevLevelData()
    {
        // Null at the lowest level or when the previous level has no row.
        return playerLevelList_.Find(c => c.accountLv_ == player_.playerLv_ - 1);
    }

    // 자동 부화중 필드에서 재화 획득.
    public void RunningZombieGetGold(double _gold)
    {
        // Field earnings raise both the spendable balance and the lifetime total that
        // PlayerTotalGold formats.
        player_.totalPlayerGold_ += _gold;
        player_.currentGold_ += _gold;
    }

    // 캐릭터를 머지하면 머지한 좀비의 경험치 만큼 플레이어에게 반영시켜준다.
    public void MergeZombiePlayerExp(int _grade)
    {
        player_.currentExp_ += GetActorInformationData(_grade).margetExp_;
    }
    
    /// <summary>
    /// Each call extends the speed-up by 150 seconds, counted from now if it had expired or from
    /// the current end time otherwise, and caps it at 30 minutes ahead. With 29 minutes left, 29:00
    /// + 2:30 = 31:30 is cut to 30:00. It then sets the ratio to 2, switches to the boost music
    /// when music is on, and returns true in every case.
    /// </summary>
    public bool ActorBonusTimeRatio()
    {
        //스피드업을 처음 하는 경우.
        if(player_.timeBonusEndTime_ < DateTime.Now)
        {
            //스피드업을 설정한 시간으로 더해준다.
            player_.timeBonusEndTime_ = DateTime.Now.AddSeconds(150);
        }
        //스피드업 상태인 경우
        else
        {
            player_.timeBonusEndTime_ = player_.timeBonusEndTime_.AddSeconds(150);
            if(player_.timeBonusEndTime_ >= DateTime.Now.AddMinutes(30))
            {
                player_.timeBonusEndTime_ = DateTime.Now.AddMinutes(30);
            }
        }

        if(IsMusic )
        {
            SoundManager.s_Inst.StopBGM();
            SoundManager.s_Inst.PlayBGM("Sounds/Boost_bgm", true);
        }

     
        player_.timeBonusRatio_ = 2.0f;
        return true;
    }

    // 작업라인 레벨에 대한 비율 반환
    public float WorkinglineLevelRatio()
    {
        // 작업 라인이 0이면 비율 1
        if(player_.workinglineLevel_ == 0)
        {
            return 1.0f;
        }
        // 0이 아니라면 해당 작업라인 비율을 반환
        Defines.ShopItemData data = shopItemList_.Find(c => c.itemID_ == (player_.workinglineLevel_ + 9));
        // The row looked up is level + 9, so levels 1–10 read items 10–19; e.g. level 3 uses item
        // 12, whose productCount_ becomes the multiplier. A missing row falls back to 1.
        if(data != null)
        {
            return data.productCount_;
        }
        return 1.0f;
    }

    // 할인 라인 비율 반환.
    public float DiscountLevelRatio()
    {
        if(player_.discountLevel_ == 0)
        {
            return 1.0f;
        }
        // Discount levels read item level + 19, so levels 1–10 map to items 20–29, e.g. level 2
        // uses item 21; a result of 1 means no discount.
        Defines.ShopItemData data = shopItemList_.Find(c => c.itemID_ == (player_.discountLevel_ + 19));
        if (data != null)
        {
            return data.productCount_;
        }
        return 1.0f;
    }

    public TimeSpan TimeBonusUpdate()
    {
        // Can run before InitDataManger has set player_, and returns a zero span in that case.
        if(player_ == null)
        {
            return new TimeSpan();
        }
        //스피드업 남은 시간
        TimeSpan timeBonus = player_.timeBonusEndTime_ - DateTime.Now;
        // 스피드 업 시간이 지났으나 적용된 상태인 경우.
        if (timeBonus.TotalSeconds <= 0 && player_.timeBonusRatio_ != 1.0f) 
        {
            // Reached once per expiry, because after the ratio is reset to 1 the condition stays
            // false until the next boost. Music, actor speeds and the UI gold-per-second are
            // switched back here. The span returned is negative after expiry.
            if (IsMusic)
            {
                SoundManager.s_Inst.StopBGM();
                SoundManager.s_Inst.PlayBGM("Sounds/lobby_bgm", true);
            }

            player_.timeBonusRatio_ = 1.0f;
            GameManager.Instance_.ActorTimeRatioConfirm();
            GameUIManager.Instance_.CurrnetSecGoldRatio();

            return timeBonus;
        }        
        return timeBonus;
    }

    /// <summary>
    /// With _addTime, adds 60 seconds to the energy bonus, counted from now if it had expired or
    /// from the current end otherwise. The part below then syncs workingLevelRatio with the
    /// deadline. It adds 5 when the bonus runs but is not yet applied, and removes 5 when it has
    /// ended but is still applied, e.g. 1.5 becomes 6.5 and later 1.5 again.
    /// </summary>
    public void EnergyBonusUpdate(bool _addTime = false)
    {
        if(_addTime)
        {
            if ((player_.enegyBonusTime_ - DateTime.Now).TotalSeconds < 0)
            {
                player_.enegyBonusTime_ = DateTime.Now.AddSeconds(60);
            }
            else
            {
                player_.enegyBonusTime_ = player_.enegyBonusTime_.AddSeconds(60);
            }
        }

        if ((player_.enegyBonusTime_ - DateTime.Now).TotalSeconds > 0 && energyBonusTime_ == false)
        {
            workingLevelRatio += 5.0f;
            energyBonusTime_ = true;
        }
        else if ((player_.enegyBonusTime_ - DateTime.Now).TotalSeconds < 0 && energyBonusTime_ == true)
        {
            workingLevelRatio -= 5.0f;
            // If the subtraction leaves the ratio below 1, it is rebuilt from the working-line
            // level instead.
            if(workingLevelRatio < 1)
            {
                workingLevelRatio = WorkinglineLevelRatio();
            }
                
            energyBonusTime_ = false;
        }
    }

    // 럭키드로우 시간에 대한 갱신
    public TimeSpan LuckydrawTimeUpdate()
    {
        // Negative once the deadline has passed.
        return player_.luckyDrawTime_ - DateTime.Now;
    }
    // 럭키드로우 시간 8시간 설정
    public void SetLuckydrawTime()
    {
        player_.luckyDrawTime_ = DateTime.Now.AddHours(8);
    }
    // 럭키드로우 x3 동안 8시간 체크를 한다.남은 시간에 대한 제어.
    public bool LuckydrawTime()
    {
        // False only when the free count is already at its maximum; otherwise true whether or not
        // a draw was credited.
        if(FreeLuckydrawCount >= Defines.CommonValue.MAX_WATCH_SLOT_COUNT)
        {
            return false;
        }
        if(LuckydrawTimeUpdate().TotalSeconds < 0)
        {
            // The next deadline moves forward from the old deadline, not from now, so after a long
            // absence each call credits one more draw until the deadline is in the future. Being
            // 17 hours overdue gives credits on three calls (-17h, -9h, -1h).
            ++FreeLuckydrawCount;
            player_.luckyDrawTime_ = player_.luckyDrawTime_.AddHours(8);
        }
        return true;
    }
    // 무료 좀비 시간을 소비한다.
    public void FreeActorFalse()
    {
        freeActor_ = false;
        // Random.Range with int arguments excludes its upper bound, so the keep time below is a
        // whole number from 150 to 299 seconds.
        freeActorTime_ = Time.time;
        // 2분 30초에서 5분사이의 시간을 랜덤으로 받는다.
        freeActorKeepTime_ = UnityEngine.Random.Range(150, 300);
    }

    public string PlayerTotalGold()
    {
        string Unit = string.Empty;
        // TranslateGoldWrite returns the number text and fills Unit through ref; the two are
        // joined for display.
        string money = Defines.Utils.TranslateGoldWrite(player_.totalPlayerGold_, ref Unit);

        return money + Unit;
    }
    // 좀비의 구매 횟수을 증가시킨다.
    public void ActorGradeBuyCount(int _grade)
    {
        // A grade's first purchase creates its entry with 1, and each later purchase adds one.
        if(!player_.gradeBuyCountList_.ContainsKey(_grade))
        {
            player_.gradeBuyCountList_[_grade] = 1;
            return;
        }
       
        int count = player_.gradeBuyCountList_[_grade] ;
        ++count;
        player_.gradeBuyCountList_[_grade] = count;

    }

    // 좀비 구매 리스트의 횟수을 반환한다.
    public int GetActorGradeBuyCount(int _grade)
    {
        // Only grades already recorded by ActorGradeBuyCount have an entry; IsActorGradeBuyCount
        // tells whether one exists.
        return player_.gradeBuyCountList_[_grade];
    }
    // 몇레벨의 캐릭터를 구매하였는지 유무
    public bool IsActorGradeBuyCount(int _grade)
    {
        return player_.gradeBuyCountList_.ContainsKey(_grade) ;
    }

    public void GamePolicyAccpet()
    {
        player_.isPolicy_ = true;
    }
    // 인게임씬에서 진행상황을 GameInfo에 셋팅시킨다.
    public void GameProcessInformationSave()
    {
        // The list is rebuilt from scratch each time, so actors that left the board drop out of
        // the save.
        gameInfo_.ActorSaveList_.Clear();
        
        for ( int i = 0; i < GameManager.Instance_.BoardActorList.Count; ++i)
        {
            Actor actor = GameManager.Instance_.BoardActorList[i];

            // Unused actors, actors without data and slot index 0 are not saved.
            if(!actor.IsUse || actor.ActorInfo == null || actor.SlotIndex == 0)
            {
                continue;
            }

            Defines.ActorSaveData data = new Defines.ActorSaveData();
            data.actorGrade_ = actor.ActorInfo.grade_;
            data.slotIndex_ = actor.SlotIndex;
            data.isRunning_ = actor.IsRunning;

            // Running actors keep their normalised animation time so their progress on the track
            // can be restored. Standby actors store their slot's ActorOnTrack instead, with -1
            // marking that no animation time applies.
            if( data.isRunning_)
            {
                data.animationPlayTime_ = actor.AnimationNormalizeTime;
            }
            else
            {
                // 현재 구동중이 아닌 경우 대기 슬롯에 있으므로 대기슬롯에 있는 경우를 저장한다.
                StandBySlot slot = GameManager.Instance_.GetStandBySlotList.Find(c => c.SlotIndex == data.slotIndex_);
                data.actorOnTrack_ = slot.ActorOnTrack;
                data.animationPlayTime_ = -1;
            }
            gameInfo_.ActorSaveList_.Add(data);
        }

    }

    // _init는 셋팅 초기화로서 초반의 기본 정보를 넣어준다.
    public void SavePlayerData(bool _init = false)
    {
        // File.Create creates or truncates each file, so every save replaces the previous
        // contents. With _init, each object is replaced by a new default instance just before it
        // is written, so memory and disk hold the same fresh data.
        BinaryFormatter bf = new BinaryFormatter();

        FileStream file = File.Create(Application.persistentDataPath + "/MergePlayerData.dat");
        if(_init)
        {
            player_ = new Defines.PlayerCurrentData();
        }
        
        bf.Serialize( file, player_ );
        file.Close();

        file = File.Create(Application.persistentDataPath + "/MergeGameInfoData.dat");
        if (_init)
        {
            gameInfo_ = new Defines.GameInfoData();
        }
        bf.Serialize(file, gameInfo_);
        file.Close();

        file = File.Create(Application.persistentDataPath + "/MergeAchievementData.dat");
        if (_init)
        {
            achievement_ = new Defines.AchievementData();
        }
        bf.Serialize(file, achievement_);
        file.Close();
    }

    /// <summary>
    /// Reads the three files written by SavePlayerData with the same types. An empty file is
    /// skipped and leaves its field as it was, while a missing file makes File.Open with
    /// FileMode.Open throw.
    /// </summary>
    private bool LoadPlayerData(bool _delete = false)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(Application.persistentDataPath + "/MergePlayerData.dat", FileMode.Open);
        if (file != null && file.Length > 0)
        {
            player_ = (Defines.PlayerCurrentData)bf.Deserialize(file);
        }
        file.Close();

        file = File.Open(Application.persistentDataPath + "/MergeGameInfoData.dat", FileMode.Open);
        if (file != null && file.Length > 0)
        {
            gameInfo_ = (Defines.GameInfoData)bf.Deserialize(file);
        }
        file.Close();

        file = File.Open(Application.persistentDataPath + "/MergeAchievementData.dat", FileMode.Open);
        if (file != null && file.Length > 0)
        {
            achievement_ = (Defines.AchievementData)bf.Deserialize(file);
        }
        file.Close();
        return true;
    }
    /// <summary>
    /// Credits a finished store purchase by product ID. Gem packs assign the pack size to
    /// ReservationGem, which is assigned rather than added to, and show a reward popup.
    /// InitDataManger adds the reservation to the gem balance at the next startup. Player data is
    /// saved at the end for every ID, including unknown ones, which grant nothing.
    /// </summary>
    public void BuyIAPCheck(string _product)
    {
        //"30Diamond";
        if (_product.CompareTo("mergezombies.30gems.ios") == 0 || _product.CompareTo("mergezombies.30gems.aos") == 0)
        {
           
            ReservationGem = 30;
            GameUIManager.Instance_.CommonGoodsRewardPopup(Defines.REWARD_TYPE.GEM, 30);
            
        }
        //"180Diamond";
        else if (_product.CompareTo("mergezombies.180gems.ios") == 0 || _product.CompareTo("mergezombies.180gems.aos") == 0)
        {
            ReservationGem = 180;
            GameUIManager.Instance_.CommonGoodsRewardPopup(Defines.REWARD_TYPE.GEM, 180);
        }
        //"420Diamond";
        else if (_product.CompareTo("mergezombies.420gems.ios") == 0 || _product.CompareTo("mergezombies.420gems.aos") == 0)
        {
            ReservationGem = 420;
            GameUIManager.Instance_.CommonGoodsRewardPopup(Defines.REWARD_TYPE.GEM, 420);
        }
        //"960Diamond";
        else if (_product.CompareTo("mergezombies.960gems.ios") == 0 || _product.CompareTo("mergezombies.960gems.aos") == 0)
        {
            ReservationGem = 960;

            GameUIManager.Instance_.CommonGoodsRewardPopup(Defines.REWARD_TYPE.GEM, 960);
        }
        //"2550Diamond";
        else if (_product.CompareTo("mergezombies.2550gems.ios") == 0 || _product.CompareTo("mergezombies.2550gems.aos") == 0)
        {
            ReservationGem = 2550;

            GameUIManager.Instance_.CommonGoodsRewardPopup(Defines.REWARD_TYPE.GEM, 2550);
        }
        //5700Diamond
        else if (_product.CompareTo("mergezombies.5700gems.ios") == 0 || _product.CompareTo("mergezombies.5700gems.aos") == 0)
        {
            ReservationGem = 5700;

            GameUIManager.Instance_.CommonGoodsRewardPopup(Defines.REWARD_TYPE.GEM, 5700);
        }

        else if (_product.CompareTo("mergezombies.package1.ios") == 0 || _product.CompareTo("mergezombies.package1.aos") == 0)
        {

            // The package grants one day of earnings: the per-second energy of each board actor
            // summed and multiplied by 86,400. Actors earning 2 and 3 per second give 432,000,
            // reserved as gold, plus 100 reserved gems.
            double energy = 0;

            for (int i = 0; i < GameManager.Instance_.CurrentBoardAllActor.Count; ++i )
            {
                energy += GameManager.Instance_.CurrentBoardAllActor[i].ActorInfo.enegy_Sec_;
            }

            energy = energy * 60 * 60 * 24;
            ReservationGold = energy;
            GameUIManager.Instance_.CommonGoodsRewardPopup(Defines.REWARD_TYPE.ENERGY, energy);


            ReservationGem = 100;
            GameUIManager.Instance_.CommonReservationGoodsRewardPopup(Defines.REWARD_TYPE.GEM, 100);
        }
        //mergezombies.noads.ios
        else if (_product.CompareTo("mergezombies.noads.ios") == 0 || _product.CompareTo("mergezombies.noads.aos") == 0)
        {
            
            // Only the flag is set; IsNoAds then returns true.
            player_.buyNoAds_ = true;
        }

        SavePlayerData();
    }

    /// <summary>
    /// Maps shop item IDs to store product IDs. IDs not listed leave the base empty, so the result
    /// is just the suffix, and on other platforms no suffix is added at all.
    /// </summary>
    public string GetShopProductID(int _shopProductID)
    {
        string productID = string.Empty; 
        switch (_shopProductID)
        {
            case 4 :
                productID = "mergezombies.30gems.";
                break;
            case 5:
                productID = "mergezombies.180gems.";
                break;
            case 6:
                productID = "mergezombies.420gems.";
                break;
            case 7:
                productID = "mergezombies.960gems.";
                break;
            case 8:
                productID = "mergezombies.2550gems.";
                break;
            case 9:
                productID = "mergezombies.5700gems.";
                break;
            case 30:
                productID = "mergezombies.package1.";
                break;
            case 40:
                productID = "mergezombies.noads.";
                break;
        }

        // The suffix must match the keys registered in SetInAppPurchashing and compared in
        // BuyIAPCheck.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            productID += "ios";
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            productID += "aos";
        }
        return productID;
    }

    public void SetReviewOK()
    {
        // Saved at once so the review flag is kept on disk even if the app closes before the next
        // save.
        player_.isReview_ = true;
        SavePlayerData();
    }
}
