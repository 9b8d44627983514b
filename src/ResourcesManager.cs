/*
 * Lazy singleton that caches prefabs and zombie sprite sets from Resources and pools gold labels.
 * InitResourceManager must run once, after game data is ready and before any lookup; a second call
 * repeats keys, and Dictionary.Add throws on those. Lookups with an unknown key return null.
 * GetEffectEndGold reuses an inactive label or creates and registers a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesManager : MonoBehaviour
{
    private static ResourcesManager instance_ = null;

    // Resource
    private Dictionary<string, Object> resourceGameObjectList = new Dictionary<string, Object>();
    private Dictionary<string, Sprite[]> resourceSpriteList = new Dictionary<string, Sprite[]>();

    // Object Pool
    private List<EndGold> endGoldEffectList = new List<EndGold>();

    // Property
    public static ResourcesManager Instance
    {
        get
        {
            // Created on first access on a new GameObject that survives scene loads, so no scene
            // has to contain it.
            if (instance_ == null)
            {
                GameObject newObject = new GameObject();
                newObject.name = "ResourceManager";
                instance_ = newObject.AddComponent<ResourcesManager>();
                DontDestroyOnLoad(newObject);
            }

            return instance_;
        }
    }

    // NomalMethod
    public void InitResourceManager()
    {
        ResourceLoad();
        ResourceSprite();
    }

    private void ResourceLoad()
    {
        // Prefab
        GameObject actorObject = Resources.Load("Prefabs/" + Defines.StringData.ACTOR_PREFAB) as GameObject;
        // Components are stored for these prefabs, so InstantiateGameObject returns the cloned
        // component and callers cast it to that type.
        Actor actor = actorObject.GetComponent<Actor>();
        resourceGameObjectList.Add(Defines.StringData.ACTOR_PREFAB, actor);

        actorObject = Resources.Load("Prefabs/" + Defines.StringData.SLOT_PREFAB) as GameObject;
        StandBySlot slot = actorObject.GetComponent<StandBySlot>();
        resourceGameObjectList.Add(Defines.StringData.SLOT_PREFAB, slot);

        actorObject = Resources.Load("Prefabs/" + Defines.StringData.EFFECT_GOLD_TEXT) as GameObject;
        EndGold endGold = actorObject.GetComponent<EndGold>();
        resourceGameObjectList.Add(Defines.StringData.EFFECT_GOLD_TEXT, endGold);

        actorObject = Resources.Load("Prefabs/" + Defines.StringData.EFFECT_ZOMBIE_MERGE) as GameObject;
        // The merge effect is stored as the GameObject itself.
        resourceGameObjectList.Add(Defines.StringData.EFFECT_ZOMBIE_MERGE, actorObject);

        actorObject = Resources.Load("Prefabs/" + Defines.StringData.EFFECT_ENERGY) as GameObject;
        Animator effectEnergy = actorObject.GetComponent<Animator>();
        resourceGameObjectList.Add(Defines.StringData.EFFECT_ENERGY, effectEnergy);

        // FX Effect
        actorObject = Resources.Load("FX/" + Defines.StringData.EFFECT_MERGE_EXP) as GameObject;
        resourceGameObjectList.Add(Defines.StringData.EFFECT_MERGE_EXP, actorObject);
    }

    // Zombie Sprite Load
    private void ResourceSprite()
    {
        List<Defines.ActorData> zombieActorDataList = GameDataManager.Instance.ZombieActorList;

        for (int i =0; i < zombieActorDataList.Count; ++i)
        {
            // Sprite sets are keyed by spriteName_. Names with no sprites are skipped, so
            // GetSpriteResources returns null for them, and two zombies with the same name make
            // Add throw.
            Sprite[] spriteArr = Resources.LoadAll<Sprite>("Atlases/Zombie/" + zombieActorDataList[i].spriteName_);

            if (spriteArr == null || spriteArr.Length == 0)
                continue;

            resourceSpriteList.Add(zombieActorDataList[i].spriteName_, spriteArr);
        }
    }

    public Object InstantiateGameObject(string _key)
    {
        // Clones the cached asset; an unknown key returns null.
        if(resourceGameObjectList.ContainsKey(_key))
            return Object.Instantiate(resourceGameObjectList[_key]);

        return null;
    }

    public Sprite[] GetSpriteResources(string _key)
    {
        if (resourceSpriteList.ContainsKey(_key))
        {
            return resourceSpriteList[_key];
        }

        return null;
    }

    public int GetSpriteList()
    {
        return resourceSpriteList.Count;
    }

    // Object Pool
    public EndGold GetEffectEndGold()
    {
        // An entry is free while it is inactive, as it is after EndGold.EnableGoldObject; the
        // first free one is reused.
        EndGold endGold = endGoldEffectList.Find(c => c.isActiveAndEnabled == false);

        if(endGold == null)
        {
            // New labels start at local position (10,10,10) and join the pool; the caller shows
            // them through GoldVisible.
            endGold = InstantiateGameObject(Defines.StringData.EFFECT_GOLD_TEXT) as EndGold;
            endGold.transform.localPosition = Vector3.one * 10.0f;
            endGoldEffectList.Add(endGold);
        }

        return endGold;
    }
}
