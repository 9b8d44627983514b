/*
 * Manages one standby slot that holds a single Actor, shows a culture tube over it and opens the
 * slot after a delay. InitSlot resets the effects and builds the touch rectangle from the slot's
 * current position. TubeImageVisible(true) shows the tube and schedules VisibleAutoActor for 8
 * seconds later; passing false cancels that timer and opens the slot at once. SetStandByActor
 * attaches the actor that the selection, grade-update and merge methods later use, so those
 * methods need an actor attached first. actorOnTrack_ persists across InitSlot and drives the
 * return image.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class StandBySlot : MonoBehaviour
{
    [SerializeField] private Sprite[] tubeImageSprite_;      // 배양액 튜브 이미지.
    [SerializeField] private SpriteRenderer slotImage_;      // 대기슬롯 이미지 렌더러.
    [SerializeField] private SpriteRenderer tubeImage_;     // 튜브이미지 렌더러.
    [SerializeField] private RectTransform tubeTransform_;  // 튜브이미지 RectTransform.
    [SerializeField] private Transform returnImage_;          // 장착돼있는 타겟 반환 이미지.
    [SerializeField] private GameObject actorCompare_;  // 액터 등급 비교 이펙트.
    [SerializeField] private GameObject mergeComplete_;  // 합성완료후 끝나기전 마법진.
    [SerializeField] private Animator slotAnimator_;    // 공석 흔들림 애니메이션.
    [SerializeField] private GameObject bubbleEffect_;  // 대기슬롯 버블 이펙트.
    [SerializeField] private GameObject slotOpenEffect_;// 공석 열림 이펙트.

    /// <summary>
    /// Built in InitSlot; IsBoundCheck reads its x and y as the centre of the touch area, not as
    /// its corner.
    /// </summary>
    private Rect slotBound_ = new Rect();   // 대기슬롯 터치용 바운드.

    private Actor actorObject_ = null;      // 부착 액터.
    private int    slotIdex_   = 0;         // 슬롯 인덱스.
    private bool   actorOnTrack_;           // 액터 장착여부.
    /// <summary>
    /// Set when the tube is shown and cleared after the open sound plays, so the sound plays once
    /// per tube shown; opening without a prior tube plays no sound.
    /// </summary>
    private bool   tubeSound_;              // 튜브이미지 켜지면 사운드.

    public Actor ActorObject
    {
        get { return actorObject_; }
        set { actorObject_ = value; }
    }

    public bool IsActor
    {
        get { return actorObject_   != null ? true : false; }
    }

    public     int SlotIndex
    {
        get { return slotIdex_;   }
    }

    public     bool ActorOnTrack
    {
        get { return actorOnTrack_ ; }
    }

    public bool IsTubeImage
    {
        // Reads only activeSelf, so this stays true during the 1-second fade until the fade
        // completes.
        get { return tubeImage_.gameObject.activeSelf ? true : false; }
    }

    public RectTransform TubeRectTransform
    {
        get { return tubeTransform_; }
    }

    public void InitSlot(int _idx, int _depth)
    {
        actorCompare_.SetActive(false);
        mergeComplete_.SetActive(false);
        slotIdex_ = _idx;
        slotImage_.sortingOrder = _depth;
        // The area is centred 0.2 above the slot and measures 1.35 square; for a slot at (0,0),
        // hits need x between -0.675 and 0.675 and y between -0.475 and 0.875.
        slotBound_ = new Rect(new Vector2(this.transform.position.x, this.transform.position.y + 0.2f), Vector2.one * 1.35f);
        slotAnimator_.enabled = false;
        slotOpenEffect_.SetActive(false);

        tubeImage_.gameObject.SetActive(false);
        bubbleEffect_.SetActive(true);
        // Stops a pending auto-open from an earlier tube so it cannot fire after the slot is
        // reset.
        CancelInvoke("VisibleAutoActor");

        // actorOnTrack_ is not reset here, so the return image follows the state kept from before.
        if (actorOnTrack_ == true)
        {
            returnImage_.gameObject.SetActive(true);
        }
        else
        {
            returnImage_.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 튜브 이미지 띄우기 or 끄고 일반 대기슬롯으로 돌아가기.
    /// </summary>
    /// <param name="_bActive"></param>
    public void TubeImageVisible(bool _bActive, int _idx =0)
    {
        if(_bActive == true)
        {
            tubeSound_ = true;
            slotAnimator_.enabled = false;
            // _idx must be a valid index into tubeImageSprite_.
            tubeImage_.sprite = tubeImageSprite_[_idx];
            tubeImage_.sortingOrder = slotImage_.sortingOrder + 20;
            // Restores full alpha after an earlier fade to zero left the renderer transparent.
            tubeImage_.color = Color.white;
            tubeImage_.gameObject.SetActive(_bActive);
            bubbleEffect_.SetActive(true);
            // The method is found by this string name, so renaming VisibleAutoActor breaks the
            // timer.
            Invoke("VisibleAutoActor", 8f);
        }
        else
        {
            // Cancelling first stops the scheduled call from opening the slot a second time.
            CancelInvoke("VisibleAutoActor");
            VisibleAutoActor();
        }
    }

    /// <summary>
    /// 대기슬롯 자동 오픈.
    /// </summary>
    private void VisibleAutoActor()
    {
        if(tubeSound_ == true)
        {
            SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Tube_open");
            tubeSound_ = false;
        }
        slotAnimator_.enabled = false;
        slotOpenEffect_.SetActive(true);

        // This timer runs separately from the tube fade and hides the open effect after 2 seconds.
        DOTween.Sequence().AppendInterval(2f).OnComplete(() =>
        {
            slotOpenEffect_.SetActive(false);
        });

        tubeImage_.DOFade(0f, 1f).OnComplete(() =>
        {
            tubeImage_.gameObject.SetActive(false);
        });
        bubbleEffect_.SetActive(false);

        //대기 슬롯 액터 지급 후 가이드 이동.
        if (GameDataManager.Instance.GuideStep == 4)
        {
            // Runs every time a slot opens while the guide is at step 4.
            GameUIManager.Instance_.GetPlayGuidePopup.GuideFourthPage4();
        }

    }

    /// <summary>
    /// 대기슬롯 액터 지정.
    /// </summary>
    /// <param name="_actor"></param>
    /// <param name="_data"></param>
    public void SetStandByActor(Actor _actor, Defines.ActorData _data)
    {
        slotAnimator_.enabled = true;
        actorObject_ = _actor;
        actorObject_.OnBoardActor(_data, Vector3.zero, transform, slotIdex_);
        returnImage_.SetAsLastSibling();
    }

    /// <summary>
    /// 선택.
    /// </summary>
    /// <param name="_select"></param>
    public void SelectClickSlot(bool _select)
    {
        // Needs an attached actor; with none, actorObject_ is null and the call throws.
        actorObject_.SelectedActor(_select);
    }

    /// <summary>
    /// 합성에 성공했다면 대기 슬롯 액터 정보 창신.
    /// </summary>
    /// <returns></returns>
    public bool ActorGradeUpdateData()
    {
        // An actor at grade 3 looks up grade 4; a null result means no higher grade exists, and
        // the actor is left unchanged.
        int nextGrade = actorObject_.ActorInfo.grade_ + 1;
        Defines.ActorData nextActor = GameDataManager.Instance.GetActorInformationData(nextGrade);
        if (nextActor == null) return false;       
        actorObject_.ActorDataUpdate(nextActor);
        return true;
    }
    public void ActorSpriteUpdate()
    {
        // Only the sprite changes here, separate from ActorGradeUpdateData, so callers choose when
        // the new grade is shown.
        actorObject_.ActorGradeSpriteUpdate();
    }

    /// <summary>
    /// 터치 위치 체크 주변으로 확대해서 슬롯 클릭을 쉽게 해준다.
    /// </summary>
    /// <param name="_inputPos"></param>
    /// <returns></returns>
    public bool IsBoundCheck(Vector3 _inputPos)
    {
        // The comparisons are strict, so a touch exactly on an edge counts as outside.
        if ((slotBound_.x - (slotBound_.width / 2) < _inputPos.x && slotBound_.x + (slotBound_.width / 2) > _inputPos.x)
            && (slotBound_.y - (slotBound_.height / 2) < _inputPos.y && slotBound_.y + (slotBound_.height / 2) > _inputPos.y))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 궤도 장착 여부.
    /// </summary>
    /// <param name="_bActive"></param>
    public void SetOnTrackActor(bool _bActive)
    {
        actorOnTrack_ = _bActive;

        returnImage_.gameObject.SetActive(_bActive);

        if (!_bActive)
        {
            // Taking the actor off the track also deselects it, which needs an attached actor.
            SelectClickSlot(false);
        }
    }

    public void ActorCompareEffectPlay()
    {
        actorCompare_.SetActive(true);
    }
    public void ActorCompareEffectStop()
    {
        actorCompare_.SetActive(false);
    }

    public void ActorMergeCompletePlay(System.Action<int, GameObject> _callback)
    {
        mergeComplete_.SetActive(true);
        GameObject effectObject= GameManager.Instance_.GetGameEffect(Defines.StringData.EFFECT_MERGE_EXP, this.transform.position);
        // The callback runs at once with the current grade, before any grade update, and the
        // spawned effect object.
        _callback(ActorObject.ActorInfo.grade_, effectObject);
    }
}
