/*
 * Shows a bottom notice: two sound effects play at the main camera's local position, then the text
 * is set and the animation object is switched on; this class never hides it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class NoticeBottom : MonoBehaviour
{
    #region References
    [SerializeField]
    private GameObject animationObj_;
    [SerializeField]
    private Text noticeText_;
    #endregion

    public void OpenNoticeBottom(string _str)
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Dotor_laugh");
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Banner");
        noticeText_.text = _str;
        animationObj_.SetActive(true);
    }
}
