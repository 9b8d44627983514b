using System;
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    // The engine's part that scene and prefab files play: builds the "Logo" and "Game" scenes,
    // the prefab assets and blank placeholder art. No game rule lives here.
    static class Scenes
    {
        public const float TrackEntryX = -2.2f, TrackEntryY = 0.2f;
        public const float TrashX = 60f, TrashY = 140f;
        const int TrackSlots = 8;

        public static void Register(bool deleteData)
        {
            RegisterAssets();
            EngineHost.RegisterScene("Boot", () => Add<StateManager>("StateManager", null));
            EngineHost.RegisterScene("Logo", () => BuildLogo(deleteData));
            EngineHost.RegisterScene("Game", BuildGame);
        }

        static Camera MainCamera()
        {
            Camera camera = Add<Camera>("Main Camera", null);
            camera.orthographicSize = 6.4f;
            camera.transform.position = new Vector3(0f, 0f, -10f);
            return camera;
        }

        static void BuildLogo(bool deleteData)
        {
            MainCamera();
            Transform canvas = New("Canvas", null, true).transform;
            IntroManager intro = Add<IntroManager>("IntroManager", canvas, true);
            Set(intro, "IsDataDelete_", deleteData);
            Fill(intro);
            Get<CanvasGroup>(intro, "titleIntro_").alpha = 0f;
            Get<Image>(intro, "loadingGage_").rectTransform.sizeDelta = new Vector2(500f, 20f);
        }

        static void BuildGame()
        {
            MainCamera();
            Add<SoundManager>("SoundManager", null);

            GameManager manager = Add<GameManager>("GameManager", null);
            Set(manager, "animationCurveReturn_", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.6f, 1.1f), new Keyframe(1f, 1f)));
            Color[] colors = new Color[10];
            for (int i = 0; i < colors.Length; i++) colors[i] = new Color(0.1f * (i + 1), 0.5f, 1f - 0.1f * i);
            Set(manager, "shopItemColor_", colors);
            Set(manager, "ingameLineColor_", colors.Clone());
            Set(manager, "slotParentTransform_", New("Slots", null).transform);
            Set(manager, "actorParentTransform_", New("Actors", null).transform);
            Set(manager, "EffectParentTransform_", New("Effects", null).transform);
            Set(manager, "TrackEnterTransform_", New("TrackEntry", null, false, TrackEntryX, TrackEntryY).transform);
            Set(manager, "TrackGoldGetTransform_", New("GoldPoint", null, false, TrackEntryX, 2.5f).transform);
            Transform track = New("Track", null).transform;
            TrackSlot[] trackSlots = new TrackSlot[TrackSlots];
            for (int i = 0; i < trackSlots.Length; i++)
            {
                trackSlots[i] = Add<TrackSlot>("TrackSlot" + i, track, false, -3.3f, -0.6f + 0.4f * i);
                Add<SpriteRenderer>("Frame", trackSlots[i].transform);
                SpriteRenderer on = Add<SpriteRenderer>("TrackOn", trackSlots[i].transform);
                TextMesh text = Add<TextMesh>("Count", trackSlots[i].transform);
                Set(trackSlots[i], "TrackOn_", on.gameObject);
                Set(trackSlots[i], "slotText_", text);
            }
            Set(manager, "trackSlot_", trackSlots);
            Fill(manager);

            Transform canvas = New("Canvas", null, true).transform;
            GameUIManager ui = Add<GameUIManager>("GameUIManager", canvas, true);
            // The unlock clips lift the locks: enabled by QuestNSlotOpen / RankLockOpen, they end by
            // calling the scripts' own unlock. Quest and lucky draw share one (one call unlocks both).
            Animator questNslot = UnlockClip(ui, "UpdateEnableCheckQuest");
            Set(ui, "questNslotAnimator_", new[] { questNslot, questNslot });
            Set(ui, "rankAnimator_", UnlockClip(ui, "UpdateEnableRanking"));
            Fill(ui);
            Get<Transform>(ui, "trashTrans_").localPosition = new Vector3(TrashX, TrashY, 0f);
            Get<Text>(ui, "playerLevel_").transform.localPosition = new Vector3(90f, 1220f, 0f);
            Get<Image>(ui, "playerLevelGage_").rectTransform.sizeDelta = new Vector2(300f, 20f);
            foreach (string popup in new[] { "shopPopup_", "questPopup_", "rankPopup_", "commonPopup_", "slotPopup_", "rewardPopup_", "tvBonusPopup_", "reviewPopup_", "guidePopup_" })
                Get<Component>(ui, popup).gameObject.SetActive(false);
            foreach (string hidden in new[] { "policyPopup_", "removeAdsPopup_", "effectSpeedUP_", "freeActorShop_", "effectFlyingEnergy_", "effectFlyingGem_" })
                Get<GameObject>(ui, hidden).SetActive(false);
            Animator tv = Get<Animator>(ui, "tvAniamtor_");
            tv.enabled = false;
            tv.transform.parent.gameObject.SetActive(false);
            Get<RectTransform>(ui, "goldTimeBonus_").gameObject.SetActive(false);
            Get<RectTransform>(ui, "energyRatioBonus_").gameObject.SetActive(false);
            // The bottom banner's clip ends by turning the banner off.
            GameObject banner = Get<GameObject>(Get<NoticeBottom>(ui, "noticeBottom_"), "animationObj_");
            banner.AddComponent<Animator>().AddClip(new AnimationClip("Banner", 3f, false, true).HideAtEnd());
            banner.SetActive(false);
            // The short notice shows on its own, outside the hidden common popup.
            CommonNotice notice = Get<CommonNotice>(Get<CommonPopup>(ui, "commonPopup_"), "notice_");
            notice.transform.SetParent(canvas);
            notice.gameObject.SetActive(false);
        }

        // An animator on GameUIManager's object, so its clip's end event reaches the script.
        static Animator UnlockClip(GameUIManager ui, string unlock)
        {
            Animator animator = ui.gameObject.AddComponent<Animator>();
            animator.AddClip(new AnimationClip("Unlock", 1f, false, true).AddEvent(1f, unlock));
            animator.enabled = false;
            return animator;
        }

        static void RegisterAssets()
        {
            EngineHost.BuildAssets(() =>
            {
                GameObject actorObject = New(Defines.StringData.ACTOR_PREFAB, null, true);
                Actor actor = actorObject.AddComponent<Actor>();
                Animator lap = actorObject.AddComponent<Animator>();
                // One loop of the lap clip is one lap; its speed is set from the zombie's lap time.
                lap.AddClip(new AnimationClip("Lap", 1f, true, false)
                    .AddEvent(0f, "AniStartEvent")
                    .AddEvent(0.5f, "AniEventSprite", (int)Defines.ACTORSPRITE.RUN)
                    .AddEvent(1f, "AniEventSprite", (int)Defines.ACTORSPRITE.END));
                Set(actor, "actroRect_", actorObject.transform);
                Set(actor, "actorImage_", actorObject.AddComponent<SpriteRenderer>());
                Set(actor, "actorAnimator_", lap);
                Fill(actor);
                EngineHost.RegisterAsset("Prefabs/" + Defines.StringData.ACTOR_PREFAB, actorObject);

                GameObject slotObject = New(Defines.StringData.SLOT_PREFAB, null, true);
                StandBySlot slot = slotObject.AddComponent<StandBySlot>();
                SpriteRenderer tube = Add<SpriteRenderer>("Tube", slotObject.transform, true, 0f, 0.59f);
                Set(slot, "tubeImage_", tube);
                Set(slot, "tubeTransform_", tube.transform);
                Fill(slot);
                EngineHost.RegisterAsset("Prefabs/" + Defines.StringData.SLOT_PREFAB, slotObject);

                GameObject goldObject = New(Defines.StringData.EFFECT_GOLD_TEXT, null);
                Fill(goldObject.AddComponent<EndGold>());
                goldObject.AddComponent<Animator>().AddClip(new AnimationClip("EndGold", 1f, false, true).AddEvent(1f, "EnableGoldObject"));
                EngineHost.RegisterAsset("Prefabs/" + Defines.StringData.EFFECT_GOLD_TEXT, goldObject);

                EngineHost.RegisterAsset("Prefabs/" + Defines.StringData.EFFECT_ZOMBIE_MERGE, New(Defines.StringData.EFFECT_ZOMBIE_MERGE, null));
                GameObject energy = New(Defines.StringData.EFFECT_ENERGY, null, true);
                energy.AddComponent<Animator>();
                EngineHost.RegisterAsset("Prefabs/" + Defines.StringData.EFFECT_ENERGY, energy);
                EngineHost.RegisterAsset("FX/" + Defines.StringData.EFFECT_MERGE_EXP, New(Defines.StringData.EFFECT_MERGE_EXP, null));
            });

            // Blank placeholder art: a sheet of one sprite per ACTORSPRITE value for each zombie of
            // the table, and a short blank clip for every sound.
            string table = Path.Combine(AppContext.BaseDirectory, "Resources", "DataTable", "ZombieLevel_DataTable.xml");
            int sheet = Enum.GetValues(typeof(Defines.ACTORSPRITE)).Length;
            foreach (XElement row in XDocument.Load(table).Descendants("DataSet"))
            {
                string name = (string)row.Attribute("SpriteName");
                Sprite[] sprites = new Sprite[sheet];
                for (int i = 0; i < sheet; i++) sprites[i] = new Sprite(name + "_" + (Defines.ACTORSPRITE)i);
                EngineHost.RegisterAssetList("Atlases/Zombie/" + name, sprites);
            }
            EngineHost.AssetProvider = path => path.StartsWith("Sounds/") ? new AudioClip(path, 0.5f) : null;
        }
    }
}
