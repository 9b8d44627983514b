/*
 * Holds one shop item's data, shows a pressed-state object while its button is held, and on click
 * plays a purchase sound and requests an in-app purchase. The product ID comes from the stored
 * item's ID, so SetShopItemData should run before any click. Only a successful result finishes the
 * purchase and hands the product ID to the game data.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopPackageItem : MonoBehaviour
{
    private Defines.ShopItemData  shopInfo_;

    public void SetShopItemData(Defines.ShopItemData _shopInfo) 
    {
        shopInfo_ = _shopInfo;
    }

    #region OnClickScripts
    /// <summary>
    /// The pressed-state object is passed in by the button event, so this component keeps no
    /// reference to it.
    /// </summary>
    public void OnClickBtnDown(GameObject _gameObject) 
    {
        _gameObject.SetActive(true);
    }

    public void OnClickBtnUp(GameObject _gameObject) 
    {
        _gameObject.SetActive(false);
    }

    public void OnClickPackageItem()
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Shop_purchase");
        TORREREN_AppHelper.Instance.IAP_BuyProductID(GameDataManager.Instance.GetShopProductID(shopInfo_.itemID_), delegate(TORREREN_AppHelper.PurchaseResult _iapResult, Product _data)
        {
            switch(_iapResult)
            {
                case TORREREN_AppHelper.PurchaseResult.Success:
                    {
                        Product product_ = _data;
                        string productID_ = product_.definition.id;
                        string json_ = product_.receipt;

                        // The product ID is read from the returned product rather than the
                        // requested one.
                        TORREREN_AppHelper.Instance.IAP_FinishPurchase(productID_);
                        GameDataManager.Instance.BuyIAPCheck(productID_);
                        break;
                    }
                // Every non-success result leaves game data unchanged.
                case TORREREN_AppHelper.PurchaseResult.Cancel:
                    {
                        break;
                    }
                case TORREREN_AppHelper.PurchaseResult.Failed:
                    {
                        break;
                    }
                case TORREREN_AppHelper.PurchaseResult.SignatureInvalid:
                    {
                        break;
                    }
                case TORREREN_AppHelper.PurchaseResult.NotInitialized:
                    {
                        break;
                    }
            }
        });
    }
    #endregion OnClickScripts
}
