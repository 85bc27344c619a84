using System.Collections;
using UnityEngine;
using manager;

// GameScene's shop members: the shop, the buy-feathers dialog, a chest's contents popup, the special offer and its HUD button.
public partial class GameScene
{
    public ShopDialog ShopDialogScript;
    public BuyFeathersDialog buyFeathersDialog;
    public PossibleContentDialog possibleContentDialog;
    public SpecialOfferDialog specialOfferDialog;
    public GameObject offerBtn;

    // The player's offer (its button shows while there is one); the store's products and the reward video start now.
    partial void OnUserLoadedShop(IDictionary user)
    {
        SpecialOfferManager.GetInstance().Init(user);
        offerBtn.SetActive(SpecialOfferManager.GetInstance().currOfferData != null);
        Purchaser.GetInstance().InitializePurchasing();
        AdvertManager.GetInstance();
    }

    public void ShopBtnClick()
    {
        DialogManager.GetInstance().ShowShopDialog();
    }

    public void OfferBtnClick()
    {
        specialOfferDialog.Show();
        specialOfferDialog.Init();
    }

    // The offer is bought: it and its button are gone.
    public void offerBuyComplete()
    {
        SpecialOfferManager.GetInstance().currOfferData = null;
        offerBtn.SetActive(false);
    }
}
