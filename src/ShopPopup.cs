/*
 * Drives the shop popup: opening scales it in with a tween and shows the tab picked by index, and
 * the first visit to each tab builds that tab's list from prefabs and caches the items, so later
 * visits only refresh them. Tab 0 lists zombies, tab 1 lists other items, and any other index
 * lists gems and the package. The frontGem flag, set only when the popup opens on tab 2, decides
 * which gem list is moved to the end of its siblings on the next gem refresh. Closing by button
 * counts closes and may show an interstitial or a remove-ads offer, while NoneClickShopClose
 * closes without either.
 */
using System.Collections.Generic;
using UnityEngine;
using Defines;
using DG.Tweening;
using UnityEngine.Purchasing;
using UnityEngine.UI;


/// <summary>
/// 상점 UI
/// </summary>
public class ShopPopup : MonoBehaviour
{
    [SerializeField]
    private ShopItem resourceItem_;         // 좀비 프리팹
    [SerializeField]
    private ShopOtherItem[] resourceOtherItem_;          // 기타/젬 아이템 프리팹
    [SerializeField]
    private ShopPackageItem resourcePackage_;          // 패키지 프리팹
    [SerializeField]
    private GameObject[] scrollView_;       // 탭별 스크롤뷰
    [SerializeField]
    private Transform zombieItemParent_;    // 좀비 리스트뷰
    [SerializeField]
    private Transform otherItemParent_;     // 기타 리스트뷰
    [SerializeField]
    private RectTransform[] gemItemParent_;     // 젬 리스트뷰
    [SerializeField]
    private GameObject[] tabButton_;        // 상점 탭버튼

    private List<ShopItem> zombieShopItemList_ = new List<ShopItem>();
    private List<ShopOtherItem> otherShopItemList_ = new List<ShopOtherItem>();
    private List<ShopOtherItem> gemShopItemList_ = new List<ShopOtherItem>();

    /// <summary>
    /// Consumed once by GemTabItemUpdate, which clears it, so a later switch back to the gem tab
    /// moves gemItemParent_[1] to the end instead of gemItemParent_[0].
    /// </summary>
    private bool frontGem = false;

    /// <summary>
    /// 상점 팝업 열기
    /// </summary>
    /// <param name="_selectTab">선택 탭 index</param>
    public void ShopOpen(int _selectTab)
    {
        transform.DOScale(CommonValue.DIRECTION_POPUP_SCALE, CommonValue.DIRECTION_POPUP_TIME).SetEase(GameManager.Instance_.GetAnimationCurve);
        if (_selectTab == 2)
        {
            frontGem = true;
        }
        else
        {
            frontGem = false;
        }
        OnClickTab(_selectTab);
    }

    /// <summary>
    /// 상점 팝업 닫기
    /// </summary>
    public void OnClickShopClose()
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_close");
        NoneClickShopClose();

        // The counter rises before the no-ads check, so it keeps counting for no-ads players too.
        // With ShopInteradCount 3, closes 3, 6, 9 and so on try an interstitial, and closes 15, 30
        // and so on also open the remove-ads offer.
        GameDataManager.Instance.shopAdsCount++;
        if (GameDataManager.Instance.IsNoAds)
            return;
        if (GameDataManager.Instance.shopAdsCount % GameDataManager.Instance.ShopInteradCount == 0)
        {
            // When no interstitial is ready, that multiple passes without one, because the counter
            // has already moved on.
            if (TORREREN_AppHelper.Instance.isViewInterAdsAble)
            {
                TORREREN_AppHelper.Instance.ShowInterAds();
                string eventTitle = string.Format("D{0:0}_InterstitialAds_View", GameDataManager.Instance.RetentionCount);
                StateManager.instance_.TrackingEvent(eventTitle);
            }
        }

        if (GameDataManager.Instance.shopAdsCount % (GameDataManager.Instance.ShopInteradCount * 5) == 0)
        {
            GameUIManager.Instance_.OnClickCloseRemoveAds(true);
            string eventTitle = string.Format("D{0:0}_RemoveAds_View", GameDataManager.Instance.RetentionCount);
            StateManager.instance_.TrackingEvent(eventTitle);
        }
    }

    /// <summary>
    /// 상점 팝업 닫기
    /// 아이템 구매시 닫기 그냥 닫기가 다름 보는광고가 다르기 때문
    /// </summary>
    public void NoneClickShopClose()
    {
        GameUIManager.Instance_.UpdateBottomQuickBuy();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 상점 탭 업데이트
    /// 좀비 탭 = 0 / 기타 탭 = 1
    /// </summary>
    /// <param name="_idx">선택 탭</param>
    public void OnClickTab(int _idx)
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Button_open");
        // tabButton_ and scrollView_ are indexed together, so scrollView_ needs at least as many
        // entries as tabButton_; only the pair at _idx is switched on.
        for (int i = 0; i < tabButton_.Length; i++)
        {
            bool isOn = false;
            if (i == _idx)
            {
                isOn = true;
            }

            tabButton_[i].SetActive(isOn);
            scrollView_[i].SetActive(isOn);
        }

        // Any index other than 0 or 1, including one past the tab count, falls through to the gem
        // tab.
        if (_idx == 0)
        {
            ZombieTabItemUpdate();
        }
        else if (_idx == 1)
        {
            OtherTabItemUpdate();
        }
        else
        {
            GemTabItemUpdate();
        }
    }

    public void ZombieTabItemUpdate()
    {
        // A non-empty list means the items were already built, so only their displayed data is
        // refreshed.
        if (zombieShopItemList_.Count != 0)
        {
            for (int i = 0; i < zombieShopItemList_.Count; i++)
            {
                zombieShopItemList_[i].UpdateInfomation();
            }
            return;
        }

        // Ids run from 1 to GetSpriteList() inclusive; if it returns 3, items for actor data 1, 2
        // and 3 are built, in that order.
        for (int i = 1; i < ResourcesManager.Instance.GetSpriteList() + 1; i++)
        {
            ShopItem actor = Instantiate(resourceItem_);
            actor.transform.SetParent(zombieItemParent_);
            // SetParent(Transform) keeps the world position by default, so the local position and
            // scale are reset to sit cleanly inside the layout.
            actor.transform.localPosition = Vector3.zero;
            actor.transform.localScale = Vector3.one;
            actor.InitShopItem(GameDataManager.Instance.GetActorInformationData(i));
            zombieShopItemList_.Add(actor);
        }
    }

    public void OtherTabItemUpdate()
    {
        if (otherShopItemList_.Count != 0)
        {
            UpdateOtherGemShopItem(otherShopItemList_);
            return;
        }

        var otherItemList = GameDataManager.Instance.GetTabShopItemData(SHOP_TAB.OTHER);

        for (int i = 0; i < otherItemList.Count; i++)
        {
            // The prefab is picked by productType_ - 3, so type 3 uses resourceOtherItem_[0] and
            // type 4 uses [1]; the gem tab uses productType_ + 1 on the same array, so its order
            // matters.
            ShopOtherItem otherItem = Instantiate(resourceOtherItem_[otherItemList[i].productType_ - 3]);
            otherItem.transform.SetParent(otherItemParent_);
            otherItem.transform.localPosition = Vector3.zero;
            otherItem.transform.localScale = Vector3.one;
            otherItem.InitShopItem(otherItemList[i]);
            otherShopItemList_.Add(otherItem);
        }

        UpdateOtherGemShopItem(otherShopItemList_);
    }

    /// <summary>
    /// Refreshes each item, then reorders: the type 4 item whose level is one above the discount
    /// level moves to sibling index 1, and the type 3 item one above the working level moves to the
    /// front. For a discount level of 2, the level 3 type 4 item goes second. The moves happen in
    /// list order, so a later move can shift the index of an earlier one.
    /// </summary>
    private void UpdateOtherGemShopItem(List<ShopOtherItem> _shopList)
    {
        for (int i = 0; i < _shopList.Count; i++)
        {
            _shopList[i].UpdateShopItem();

            if (_shopList[i].ProductType == 4)  // 화폐 증가는 제일 구매가능한 아이템을 2번째에, 레벨을 결정
            {
                if (_shopList[i].ItemLevel == GameDataManager.Instance.CurrentPlayerDiscountLevel + 1)
                {
                    _shopList[i].transform.SetSiblingIndex(1);
                }
            }

            if (_shopList[i].ProductType == 3)
            {
                if (_shopList[i].ItemLevel == GameDataManager.Instance.CurrentPlayerWorkingLevel + 1)
                {
                    _shopList[i].transform.SetAsFirstSibling();
                }
            }
        }
    }

    public void GemTabItemUpdate()
    {
        if (gemShopItemList_.Count != 0)
        {
            UpdateOtherGemShopItem(gemShopItemList_);
            // When frontGem is set, gem list 0 goes to the end of its siblings and the flag is
            // cleared; otherwise list 1 goes there.
            if (frontGem)
            {
                gemItemParent_[0].SetAsLastSibling();
                frontGem = false;
            }
            else
            {
                gemItemParent_[1].SetAsLastSibling();
            }

            return;
        }


        // All three gem containers share this 550 width.
        float size = 550f;


        // A single package item fills gemItemParent_[2] at a fixed 550 by 350 and shows shop item
        // data 30.
        ShopPackageItem packageItem = Instantiate(resourcePackage_);
        packageItem.transform.SetParent(gemItemParent_[2]);
        packageItem.transform.localPosition = Vector3.zero;
        packageItem.transform.localScale = Vector3.one;
        gemItemParent_[2].sizeDelta = new Vector2(size, 350f);

        packageItem.SetShopItemData(GameDataManager.Instance.GetShopItemData(30));

        var gemItemList = GameDataManager.Instance.GetTabShopItemData(SHOP_TAB.GEM);

        for (int i = 0; i < gemItemList.Count; i++)
        {
            ShopOtherItem gemItem = Instantiate(resourceOtherItem_[gemItemList[i].productType_ + 1]);
            // The parent is chosen by productType_ - 1, so type 1 gems go into gemItemParent_[0]
            // and type 2 into [1].
            gemItem.transform.SetParent(gemItemParent_[gemItemList[i].productType_ - 1]);
            gemItem.transform.localPosition = Vector3.zero;
            gemItem.transform.localScale = Vector3.one;
            gemItem.InitShopItem(gemItemList[i]);
            gemShopItemList_.Add(gemItem);
        }

        // Each container's height is 30 plus 185 per item of its type; four type 1 gems give 30 +
        // 740 = 770.
        int gemCount = gemItemList.FindAll(c => c.productType_ == 1).Count;
        gemItemParent_[0].sizeDelta = new Vector2(size, 30f + (gemCount * 185f));
        gemCount = gemItemList.FindAll(c => c.productType_ == 2).Count;
        gemItemParent_[1].sizeDelta = new Vector2(size, 30f + (gemCount * 185f));

        UpdateOtherGemShopItem(gemShopItemList_);

        // The same sibling ordering as the cached path, so the first build and later refreshes end
        // with the same list at the end.
        if (frontGem)
        {
            gemItemParent_[0].SetAsLastSibling();
            frontGem = false;
        }
        else
        {
            gemItemParent_[1].SetAsLastSibling();
        }
    }

}
