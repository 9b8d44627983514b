/*
 * Controls one track slot's visibility, its on-track indicator and its optional text label.
 * SetVisibleSlot always clears the indicator, and both text methods skip the label when none is
 * assigned.
 */
using UnityEngine;

public class TrackSlot : MonoBehaviour
{
    [SerializeField] private GameObject TrackOn_;
    [SerializeField] private TextMesh slotText_;

    /// <summary>
    /// 슬롯 활성화 세팅.
    /// </summary>
    /// <param name="_visible"></param>
    /// <param name="_textActive"></param>
    public void SetVisibleSlot(bool _visible, bool _textActive)
    {
        gameObject.SetActive(_visible);
        TrackOn_.SetActive(false);
        if (slotText_ != null) slotText_.gameObject.SetActive(_textActive);
    }

    /// <summary>
    /// TrackOn.
    /// </summary>
    /// <param name="_strSlotText"></param>
    public void TrackOnSlotText(string _strSlotText)
    {
        if (slotText_ != null)
        {
            // Shows the label even if SetVisibleSlot hid it, whenever text is set.
            slotText_.gameObject.SetActive(true);
            slotText_.text = _strSlotText;
        }
    }

    public void VisibleTrackOn(bool _active)
    {
        TrackOn_.SetActive(_active);
    }
}
