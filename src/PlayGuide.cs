/*
 * Runs a two-phase tutorial as chains of page objects, keeping progress in
 * GameDataManager.GuideStep (0–9 in phase 1, 10 once phase 1 ends, 11–12 in phase 2, -1 once phase
 * 2 ends) and setting IsGuide while a phase runs. Each page method hides the current page, shows
 * the next one and usually writes the new step first, so the calls have to come in page order.
 * ContinueGuide rebuilds the screen from a saved step by replaying that step's own opener, side
 * effects included. During step 4 a nested sequence moves two hand pointers, and the public fields
 * guide4Page_ and freeTube_ expose its state.
 */
using UnityEngine;

public class PlayGuide : MonoBehaviour
{
    #region Referneces

    /// <summary>
    /// Index 0 is the phase-1 container and index 1 the phase-2 container; the open methods show
    /// one and hide the other.
    /// </summary>
    [SerializeField]
    private GameObject[] guidePhase_;
    /// <summary>
    /// Phase-1 pages, indexed 0–8 by the methods below; page 2 is reused by the step-4 hand
    /// sequence.
    /// </summary>
    [SerializeField]
    private GameObject[] guidePhase1Page_;
    [SerializeField]
    private GameObject[] guidePhase2Page_;
    /// <summary>
    /// Hand pointers: hand 0 shows with page 2, and hand 1 is moved between two local positions
    /// during step 4.
    /// </summary>
    [SerializeField]
    private GameObject[] guide3HandObj_;

    #endregion

    /// <summary>
    /// Set to true only by GuideHandDisable while GuideStep is 4; nothing in this class sets it
    /// back to false.
    /// </summary>
    [HideInInspector]
    public bool freeTube_ = false;
    /// <summary>
    /// 1 after GuideFourthPage or GuideFourthPage4, and 0 after GuideFourthPage2 or
    /// GuideFourthPage6.
    /// </summary>
    [HideInInspector]
    public int guide4Page_ = 0;

    /// <summary>
    /// Resumes a saved guide: unlike OpenGuidePhase1, it leaves GuideStep, IsGuide and the phase-2
    /// pages as they are.
    /// </summary>
    public void ContinueGuide()
    {
        gameObject.SetActive(true);
        guidePhase_[0].SetActive(true);
        guidePhase_[1].SetActive(false);

        // The shift is applied relative to the page's current offset, so each further call on the
        // same page moves it again.
        GuideResoltionRatio(guidePhase1Page_[1].transform, (float)Screen.width / (float)Screen.height);
        GuideResoltionRatio(guidePhase1Page_[5].transform, (float)Screen.width / (float)Screen.height);
        GuideResoltionRatio(guidePhase2Page_[0].transform, (float)Screen.width / (float)Screen.height);
        for (int i = 0; i < guidePhase1Page_.Length; i++)
        {
            guidePhase1Page_[i].SetActive(false);
        }

       

        // Steps outside 1–9 (10, 11, 12, -1) match no branch in GuideStepOpen, so the phase-1
        // container is left showing with every page hidden.
        if (GameDataManager.Instance.GuideStep == 0)
        {
            guidePhase1Page_[GameDataManager.Instance.GuideStep].SetActive(true);
        }
        else
        {
            GuideStepOpen(GameDataManager.Instance.GuideStep);
        }


    }

    /// <summary>
    /// Starts phase 1 from scratch: resets the step to 0, sets IsGuide, hides every page of both
    /// phases, then shows page 0.
    /// </summary>
    public void OpenGuidePhase1()
    {
        StateManager.instance_.TrackingEvent("D0_Guide_FirstStart");

        GameDataManager.Instance.GuideStep = 0;
        GameDataManager.Instance.IsGuide = true;
        gameObject.SetActive(true);
        guidePhase_[0].SetActive(true);
        guidePhase_[1].SetActive(false);
        for (int i = 0; i < guidePhase1Page_.Length; i++)
        {
            guidePhase1Page_[i].SetActive(false);
        }

        for (int i = 0; i < guidePhase2Page_.Length; i++)
        {
            guidePhase2Page_[i].SetActive(false);
        }

        guidePhase1Page_[GameDataManager.Instance.GuideStep].SetActive(true);

        GuideResoltionRatio(guidePhase1Page_[1].transform, (float)Screen.width / (float)Screen.height);
        GuideResoltionRatio(guidePhase1Page_[5].transform, (float)Screen.width / (float)Screen.height);
    }

    /// <summary>
    /// Starts phase 2 at step 11 on page 0; the phase-1 container is hidden, but its pages are left
    /// as they are.
    /// </summary>
    public void OpenGuidePhase2()
    {
        StateManager.instance_.TrackingEvent("D0_Guide_Speedx2_Start");

        GameDataManager.Instance.IsGuide = true;
        gameObject.SetActive(true);
        guidePhase_[0].SetActive(false);
        guidePhase_[1].SetActive(true);

        for (int i = 0; i < guidePhase2Page_.Length; i++)
        {
            guidePhase2Page_[i].SetActive(false);
        }

        GameDataManager.Instance.GuideStep = 11;
        guidePhase2Page_[0].SetActive(true);

        GuideResoltionRatio(guidePhase2Page_[0].transform, (float)Screen.width / (float)Screen.height);
    }

    public void Phase2SecondPageOpen()
    {
        GameDataManager.Instance.GuideStep = 12;
        guidePhase2Page_[0].SetActive(false);
        guidePhase2Page_[1].SetActive(true);
    }

    /// <summary>
    /// Ends phase 2 with step -1 and IsGuide false; only page 1 is hidden, and the container stays
    /// active.
    /// </summary>
    public void Phase2SecondPageEnd()
    {
        StateManager.instance_.TrackingEvent("D0_Guide_Speedx2_Gems");

        GameDataManager.Instance.IsGuide = false;
        GameDataManager.Instance.GuideStep = -1;
        guidePhase2Page_[1].SetActive(false);
    }

    /// <summary>
    /// Step 1: page 1 replaces page 0.
    /// </summary>
    public void OnClickFristPage()
    {
        GameDataManager.Instance.GuideStep = 1;
        guidePhase1Page_[0].SetActive(false);
        guidePhase1Page_[1].SetActive(true);
    }

    public void OnSecondPage()
    {
        // Resuming at step 2 shows the page again without buying.
        if (GameDataManager.Instance.GuideStep == 1)
            GameUIManager.Instance_.OnClickZombieCreate();

        // The page moves on only once two actors are on standby. For example, a first call buys
        // one, the count is 1 and the first-buy event fires; a second call buys another, the count
        // is 2, and the step becomes 2 with page 2 and hand 0 showing.
        int standByCount = GameManager.Instance_.StandBySlotActorCount;

        if (standByCount == 1)
        {
            StateManager.instance_.TrackingEvent("D0_Guide_FirstBuy");
        }

        if (standByCount >= 2)
        {
            GameDataManager.Instance.GuideStep = 2;
            guidePhase1Page_[1].SetActive(false);
            guidePhase1Page_[2].SetActive(true);
            guide3HandObj_[0].SetActive(true);
            guide3HandObj_[1].SetActive(false);
        }
    }

    /// <summary>
    /// Hides page 2 but keeps step 2, so a resume still goes through the standby check.
    /// </summary>
    public void GuideSecondPageEnd()
    {
        guidePhase1Page_[2].SetActive(false);
    }

    /// <summary>
    /// The page index equals the step here, so step 3 shows page 3 and leaves page 2 as it is.
    /// </summary>
    public void GuideThirdPage()
    {
        GameDataManager.Instance.GuideStep = 3;
        guidePhase1Page_[GameDataManager.Instance.GuideStep].SetActive(true);
    }


    /// <summary>
    /// GuideHandDisable runs while the step is still 3, so freeTube_ stays false; swapping these
    /// two lines would set it.
    /// </summary>
    public void GuideFourthPage()
    {
        GuideHandDisable();
        GameDataManager.Instance.GuideStep = 4;
        guidePhase1Page_[2].SetActive(true);
        guidePhase1Page_[3].SetActive(false);
        guide4Page_ = 1;

        // Invoke finds the method by its name as a string, so renaming GuideFourthPage2 means
        // changing this string too; after 3 seconds, hand 1 replaces hand 0.
        Invoke("GuideFourthPage2", 3f);
    }

    /// <summary>
    /// Puts hand 1 at its first local position; GuideHandVisible uses the second one.
    /// </summary>
    public void GuideFourthPage2()
    {
        guide4Page_ = 0;
        guide3HandObj_[0].SetActive(false);
        guide3HandObj_[1].SetActive(true);
        guide3HandObj_[1].transform.localPosition = new Vector3(-15f, 15f, 0f);
    }

    /// <summary>
    /// Shows hand 1 at the second position half a second later, through the same by-name Invoke.
    /// </summary>
    public void GuideFourthPage3()
    {
        Invoke("GuideHandVisible", 0.5f);
    }

    private void GuideHandVisible()
    {
        guide3HandObj_[1].SetActive(true);
        guide3HandObj_[1].transform.localPosition = new Vector3(115f, 15f, 0f);
    }

    /// <summary>
    /// Returns to hand 0 with guide4Page_ set to 1, as at the start of the step-4 sequence.
    /// </summary>
    public void GuideFourthPage4()
    {
        guide4Page_ = 1;
        guide3HandObj_[0].SetActive(true);
        guide3HandObj_[1].SetActive(false);
    }

    /// <summary>
    /// Hides page 2 without touching guide4Page_, unlike GuideFourthPage6.
    /// </summary>
    public void GuideFourthPage5()
    {
        guidePhase1Page_[2].SetActive(false);
    }

    /// <summary>
    /// Ends the step-4 sequence: page 2 off, page 3 back on, guide4Page_ 0; GuideStep stays 4.
    /// </summary>
    public void GuideFourthPage6()
    {
        guide4Page_ = 0;
        guidePhase1Page_[2].SetActive(false);
        guidePhase1Page_[3].SetActive(true);
    }

    /// <summary>
    /// Does nothing while page 2 is still up, so the step-4 sequence has to have hidden page 2
    /// first.
    /// </summary>
    public void GudieFifthPageOpen()
    {
        if (guidePhase1Page_[2].activeSelf)
            return;
        GameDataManager.Instance.GuideStep = 5;
        guidePhase1Page_[3].SetActive(false);
        guidePhase1Page_[4].SetActive(true);
    }

    public void GudieSixthPageOpen()
    {
        GameDataManager.Instance.GuideStep = 6;
        guidePhase1Page_[4].SetActive(false);
        guidePhase1Page_[5].SetActive(true);
    }

    /// <summary>
    /// Opens the shop on tab 0 before showing page 6, and sends the first-shop event on every run,
    /// resumes included.
    /// </summary>
    public void GudieSeventhPageOpen()
    {
        GameDataManager.Instance.GuideStep = 7;
        GameUIManager.Instance_.OnClickShopOpen(0);

        StateManager.instance_.TrackingEvent("D0_Guide_FirstShop");


        guidePhase1Page_[5].SetActive(false);
        guidePhase1Page_[6].SetActive(true);
    }

    /// <summary>
    /// Only switches the already open shop to the guide tab; it does not open the shop itself.
    /// </summary>
    public void GudieEighthPageOpen()
    {
        GameDataManager.Instance.GuideStep = 8;
        GameUIManager.Instance_.GuideShopTab();
        guidePhase1Page_[6].SetActive(false);
        guidePhase1Page_[7].SetActive(true);

    }

    /// <summary>
    /// Hides page 7 without moving the step, so GuideStep stays 8 until GuideNinethPageOpen.
    /// </summary>
    public void GuideEightEnd()
    {
        guidePhase1Page_[7].SetActive(false);

        StateManager.instance_.TrackingEvent("D0_Guide_BuyWorkingline");

    }

    public void GuideNinethPageOpen()
    {
        GameDataManager.Instance.GuideStep = 9;
        guidePhase1Page_[7].SetActive(false);
        guidePhase1Page_[8].SetActive(true);
    }

    /// <summary>
    /// Ends phase 1 at step 10, a step GuideStepOpen has no branch for, and closes the shop.
    /// </summary>
    public void Phase1GuideFinal()
    {
        GameDataManager.Instance.IsGuide = false;
        GameDataManager.Instance.GuideStep = 10;
        guidePhase1Page_[8].SetActive(false);
        GameUIManager.Instance_.CloseShopPopup();
    }

    /// <summary>
    /// Hides every hand; at step 4 it also raises freeTube_.
    /// </summary>
    public void GuideHandDisable()
    {
        for (int i = 0; i < guide3HandObj_.Length; i++)
        {
            guide3HandObj_[i].SetActive(false);
        }

        if (GameDataManager.Instance.GuideStep == 4)
        {
            freeTube_ = true;
        }
    }

    /// <summary>
    /// Returns the highest index among the active phase-1 pages, or -1 if none is active. The loop
    /// keeps overwriting, so with pages 2 and 3 both active it returns 3; activeSelf ignores
    /// whether the parent is active.
    /// </summary>
    public int GetPopupOpenIndex()
    {
        int openIndex = -1;

        for (int i = 0; i < guidePhase1Page_.Length; i++)
        {
            if (guidePhase1Page_[i].activeSelf)
            {
                openIndex = i;
            }
        }
        return openIndex;
    }

    private void GuideStepOpen(int _step)
    {
        if (_step == 1)
        {
            OnClickFristPage();
        }
        else if (_step == 2)
        {
            OnSecondPage();
            // Resumed after the first merge, whose unlock popup was never closed: go on as its
            // close does.
            if (GameDataManager.Instance.CurrentMaxActorGrade >= 2)
                GuideThirdPage();
        }
        else if (_step == 3)
        {
            GuideThirdPage();
        }
        else if (_step == 4)
        {
            // The hands are hidden as at step 3, so no tube drops before the take-back.
            GameDataManager.Instance.GuideStep = 3;
            GuideFourthPage();
            // Resumed after the second merge, as at step 2.
            if (GameDataManager.Instance.CurrentMaxActorGrade >= 3)
                GuideFourthPage6();
        }
        else if (_step == 5)
        {
            GudieFifthPageOpen();
        }
        else if (_step == 6)
        {
            GudieSixthPageOpen();
        }
        else if (_step == 7)
        {
            GudieSeventhPageOpen();
        }
        else if (_step == 8)
        {
            // The step-8 opener only switches tabs, so the shop is opened here first; the step-7
            // opener opens it by itself.
            GameUIManager.Instance_.OnClickShopOpen(0);
            GudieEighthPageOpen();
        }
        else if (_step == 9)
        {
            GuideNinethPageOpen();
        }

    }

    /// <summary>
    /// _ratio is width over height, and a narrower screen pushes the page's bottom edge further
    /// down. For example, 1080×2400 gives 0.45, a 160 drop; 1080×2160 gives exactly 0.5, a 40 drop;
    /// 1080×1920 gives 0.5625, no change. The exact float comparison only matches sizes whose ratio
    /// is exactly one half.
    /// </summary>
    public void GuideResoltionRatio(Transform _trans, float _ratio)
    {
        if (_ratio < 0.475f)
        {
            RectTransform guideRect = _trans.GetComponent<RectTransform>();
            float offsetMin = guideRect.offsetMin.y;
            offsetMin -= 160f;
            guideRect.offsetMin = new Vector2(guideRect.offsetMin.x, offsetMin);
        }
        else if (_ratio < 0.5f)
        {
            RectTransform guideRect = _trans.GetComponent<RectTransform>();
            float offsetMin = guideRect.offsetMin.y;
            offsetMin -= 80f;
            guideRect.offsetMin = new Vector2(guideRect.offsetMin.x, offsetMin);
        }
        else if (_ratio == 0.5f)
        {
            RectTransform guideRect = _trans.GetComponent<RectTransform>();
            float offsetMin = guideRect.offsetMin.y;
            offsetMin -= 40f;
            guideRect.offsetMin = new Vector2(guideRect.offsetMin.x, offsetMin);
        }
    }

}
