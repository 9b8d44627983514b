/*
 * A pooled zombie piece that waits in a standby slot, can be picked up and copied as a dragged
 * ghost, and runs a track driven by an Animator whose events swap its sprites and pay out gold.
 * OnBoardActor places it in a slot and loads its sprites through ResourcesManager. ActorTrackOn
 * starts or stops a run, with RaceSpeedUpdate setting the animation speed and choosing the trail.
 * AniEventSprite and AniStartEvent are called by animation events during the run.
 * ActorGradeSpriteUpdate must have filled the sprite array before any method that indexes it is
 * called.
 */
using DG.Tweening;
using UnityEngine;

public class Actor : MonoBehaviour
{
    // Obj
    [SerializeField] private RectTransform actroRect_;
    [SerializeField] private SpriteRenderer actorImage_;
    [SerializeField] private Animator actorAnimator_;
    [SerializeField] private ParticleSystem actorTrail_;
    [SerializeField] private ParticleSystem actorBoostTrail_;

    // Data
    private Sprite[] actorSprite_;
    /// <summary>
    /// Set by OnBoardActor and ActorDataUpdate and cleared to null by DisableActor; RaceSpeedUpdate
    /// and AniEventSprite read its fields, so they need it set.
    /// </summary>
    private Defines.ActorData actorData_;
    /// <summary>
    /// True while the object sits in a slot or serves as the dragged copy; DisableActor and both
    /// UnselectActor overloads clear it.
    /// </summary>
    private bool isUse_;
    private bool isRunning_;
    private int slotIndex_;

    // Property
    public RectTransform ActorRectTransform {  get { return actroRect_; } }

    public Vector3 LocalPosition { get { return transform.localPosition; }  }

    public Vector3 Position { get { return transform.position; } }

    public bool IsUse { get { return isUse_; } }

    public Sprite ActorSprite { get { return actorImage_.sprite; } }

    public Defines.ActorData ActorInfo { get { return actorData_; } }

    public bool IsRunning { get { return isRunning_; } }

    public int SlotIndex { get { return slotIndex_; } }

    /// <summary>
    /// Normalized time of layer 0's current state; the integer part counts completed loops, so 1.25
    /// is a quarter into the second loop. AnimatioPlay accepts the same kind of value.
    /// </summary>
    public float AnimationNormalizeTime { get { return actorAnimator_.GetCurrentAnimatorStateInfo(0).normalizedTime; } }

    public void AnimatioPlay(float _normalizeTime)
    {
        actorAnimator_.Play(0, -1, _normalizeTime);
    }

    /// <summary>
    /// True only when the sprites are loaded and the SLOT frame is showing, which is the idle look;
    /// picked pieces show PICKED and running pieces show other frames.
    /// </summary>
    public bool IsActorSlotNotRunning()
    {
        if (actorImage_ == null || actorSprite_ == null)
            return false;

        if (actorImage_.sprite == actorSprite_[(int)Defines.ACTORSPRITE.SLOT])
            return true;

        return false;
    }

    private void Awake()
    {
        // Both trails start hidden; RaceSpeedUpdate and ActorTrackOn turn one on when a run
        // starts.
        actorTrail_.gameObject.SetActive(false);
        actorBoostTrail_.gameObject.SetActive(false);
    }

    // Zombie Create - StandBySlot
    public void OnBoardActor(Defines.ActorData _data, Vector3 _pos, Transform _slot, int _slotIdx)
    {
        // The animator stays off while the piece waits, so the static SLOT sprite is not
        // overwritten; ActorTrackOn turns it back on.
        actorAnimator_.enabled = false;
        isRunning_ = false;

        actorData_ = _data;
        slotIndex_ = _slotIdx;

        // Must come after actorData_ is assigned, because the sprite lookup uses its spriteName_.
        ActorGradeSpriteUpdate();

        isUse_ = true;

        transform.SetParent(_slot);
        transform.localPosition = Vector3.zero;
        // 0.6 is the slot scale; ActorTrackOn uses 0.5 while running and restores 0.6 when the run
        // stops.
        transform.localScale = Vector3.one * 0.6f;

        // Shows the SLOT frame at full alpha, even on a recycled object that was left picked.
        SelectedActor(false);
    }

    // UpNewActorDate
    public void ActorDataUpdate(Defines.ActorData _data)
    {
        // Only replaces the data; the sprites stay as they are until ActorGradeSpriteUpdate runs.
        actorData_ = _data;
    }

    public void ActorGradeSpriteUpdate()
    {
        // Copies the shared sprite set for spriteName_ into a per-actor array that is created on
        // the first call only. Later calls overwrite that array in place, so its length stays that
        // of the first set. Ends by showing the SLOT frame on the Slot sorting layer.
        Sprite[] spriteResources = ResourcesManager.Instance.GetSpriteResources(actorData_.spriteName_);

        // 처음만 배열 생성
        if (actorSprite_ == null)
            actorSprite_ = new Sprite[spriteResources.Length];

        // 리소스가 존재 할 시에만
        if(spriteResources != null)
        {
            for (int i = 0; i < spriteResources.Length; ++i)
            {
                actorSprite_[i] = spriteResources[i];
            }
        }

        actorImage_.sprite = actorSprite_[(int)Defines.ACTORSPRITE.SLOT];
        actorImage_.sortingLayerName = "Slot";
    }

    public void DisableActor(Transform _parent)
    {
        // Returns the object to its pooled state under _parent; with actorData_ null it must be
        // boarded again before a run.
        isUse_ = false;
        actorData_ = null;
        transform.SetParent(_parent);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        transform.localScale = Vector3.one * 0.6f;
    }

    // Move Actor
    public void UpdateInputActor(Vector3 _targetPos)
    {
        // The lerp factor scales with frame time: at 1/60 s each frame covers 35/60 ≈ 0.58 of the
        // remaining gap, so the piece trails the pointer slightly. Lerp clamps the factor at 1, so
        // frames longer than 1/35 s snap it to the target.
        transform.position = Vector3.Lerp(transform.position, _targetPos, Time.deltaTime * 35.0f);
    }

    public void SetSlotIndex(int _idx)
    {
        slotIndex_ = _idx;
    }

    public void SelectedActor(bool _select)
    {
        // Picking shows PICKED at half the current alpha and unpicking restores SLOT at full
        // alpha. The halving is relative, so two selects with no deselect in between leave 0.25.
        Color alphaColor = actorImage_.color;

        if(_select)
        {
            actorImage_.sprite = actorSprite_[(int)Defines.ACTORSPRITE.PICKED];
            alphaColor.a /= 2.0f;
        }
        else
        {
            actorImage_.sprite = actorSprite_[(int)Defines.ACTORSPRITE.SLOT];
            alphaColor.a = 1;
        }

        actorImage_.color = alphaColor;
    }

    // SelectActor Move
    public void SetSelectActorMove(Actor _actor)
    {
        // Turns this object into the floating copy of _actor: same sprite and world position,
        // drawn on the TrackSwitch layer, and fully opaque even though the source was halved by
        // SelectedActor(true).
        isUse_ = true;
        actorImage_.sortingLayerName = "TrackSwitch";
        actorImage_.sprite = _actor.ActorSprite;
        transform.position = _actor.transform.position;

        Color alphaColor = actorImage_.color;
        alphaColor.a = 1;
        actorImage_.color = alphaColor;
    }

    // DOMove으로 이동
    public void UnselectActor(StandBySlot _target, System.Action<bool> _callback)
    {
        // Tweens the copy to the target slot's actor in 0.15 s. Only when the tween completes does
        // it clear the slot's selection, reset itself and report false, so the callback runs
        // later, not during this call.
        actroRect_.DOMove(_target.ActorObject.Position, 0.15f).OnComplete(() => 
        {
            _target.SelectClickSlot(false);
            transform.localPosition = Vector3.zero;

            isUse_ = false;
            _callback(false);
        });
    }

    public void UnselectActor(System.Action<bool> _callback)
    {
        // Variant with no tween and no slot reset; the callback gets false during the call.
        transform.localPosition = Vector3.zero;

        isUse_ = false;
        _callback(false);
    }

    // TrackStart/End
    public void ActorTrackOn(bool _active, int _slot = 0)
    {
        // RaceSpeedUpdate runs before the branch because it needs actorData_ for speed and trail
        // color and already enables a trail. The branch then sets the trails again and turns both
        // off when _active is false.
        actorAnimator_.enabled = _active;
        actorAnimator_.Play(0);

        // Fx Active true
        bool useBoost = RaceSpeedUpdate();

        // When stopping with the default _slot, the slot index is overwritten with 0.
        slotIndex_ = _slot;
        isRunning_ = _active;

        // Animation Active - false Update
        if (_active)
        {
            transform.localScale = Vector3.one * 0.5f;
            // A run starts on the END frame; animation events then change frames through
            // AniEventSprite.
            actorImage_.sprite = actorSprite_[(int)Defines.ACTORSPRITE.END];

            if (useBoost)
            {
                actorBoostTrail_.gameObject.SetActive(true);
                actorTrail_.gameObject.SetActive(false);
            }
            else
            {
                actorBoostTrail_.gameObject.SetActive(false);
                actorTrail_.gameObject.SetActive(true);
            }
        }
        else
        {
            transform.localScale = Vector3.one * 0.6f;
            actorImage_.sprite = actorSprite_[(int)Defines.ACTORSPRITE.SLOT];
            actorBoostTrail_.gameObject.SetActive(false);
            actorTrail_.gameObject.SetActive(false);
        }
    }

    public bool RaceSpeedUpdate()
    {
        // Speed grows with the time bonus and shrinks with track time: bonus 2 and track_Time_ 4
        // give speed 0.5. A bonus of 1 or less shows the normal trail in the actor color at alpha
        // 100/255 and returns false. A higher bonus shows the boost trail at the color's own alpha
        // and returns true.
        float useBonusRatio = GameDataManager.Instance.CurrentTimeBonusRatio;
        actorAnimator_.speed = 1.0f * useBonusRatio / actorData_.track_Time_;

        if(useBonusRatio <= 1)
        {
            actorTrail_.gameObject.SetActive(true);
            actorBoostTrail_.gameObject.SetActive(false);
            // MainModule is a struct that points back to the particle system, so setting
            // startColor on this local copy still changes the system.
            ParticleSystem.MainModule mainModule = actorTrail_.main;

            Color effectColor =  actorData_.trailColor_;
            effectColor.a = 100.0f / 255.0f;
            mainModule.startColor = effectColor;

            return false;
        }
        else
        {
            actorTrail_.gameObject.SetActive(false);
            actorBoostTrail_.gameObject.SetActive(true);
            ParticleSystem.MainModule mainModule = actorBoostTrail_.main;
            mainModule.startColor = actorData_.trailColor_;

            return true;
        }
    }

    // Animation Event Calll
    public void AniEventSprite(int _spriteIdx)
    {
        // Animation events pass an index into the ACTORSPRITE-ordered array. The END index pays
        // gold, plays two sounds, fires the end effects and faces the sprite forward. Any other
        // index turns it 180° about Y.
        actorImage_.sprite = actorSprite_[_spriteIdx];

        if (_spriteIdx == (int)Defines.ACTORSPRITE.END)
        {
            SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/End_bubble");
            SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/End_earning");
            // Payout = track time × energy per second × working level ratio × time bonus; e.g. 4 ×
            // 10 × 1.5 × 2 = 120. The UI counter is animated from the current gold to gold +
            // payout before the data manager adds the payout.
            double totalGold = actorData_.track_Time_ * actorData_.enegy_Sec_ * GameDataManager.Instance.workingLevelRatio * GameDataManager.Instance.CurrentTimeBonusRatio;
            GameUIManager.Instance_.CurrentGoldUpdate(GameDataManager.Instance.CurrentPlayerGold, GameDataManager.Instance.CurrentPlayerGold + totalGold);

            GameDataManager.Instance.RunningZombieGetGold(totalGold);

            EndGold endGold = ResourcesManager.Instance.GetEffectEndGold();

            // Parent and scale are set on every payout, because the pool also returns labels that
            // were used before.
            endGold.transform.parent = GameManager.Instance_.GoldEndTransform;
            endGold.transform.localScale = Vector3.one * 0.1f;
            endGold.GoldVisible(totalGold);

            GameUIManager.Instance_.PipeEnergyEffect();
            GameManager.Instance_.EndPositionAnimation();

            transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0, -180, 0);
        }        
    }

    public void AniStartEvent()
    {
        // Called by an animation event at the start of a run; it plays a sound and the start
        // animation and pays nothing.
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Start_energy");
        GameManager.Instance_.StartPositionAnimation();
    }
}
