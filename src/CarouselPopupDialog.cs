using UnityEngine;
using manager;
using data;

/// <summary>
/// Shows the child card that the carousel stopped on; claiming it claims the nest.
/// </summary>
public class CarouselPopupDialog : Dialog
{
    public CreateCarousel carousel;
    public UILabel cardNameLabel;
    public UILabel countLabel;

    public override void Show()
    {
        base.Show();
        carousel.Build();
        ShopBirdData dog = ShopDataManager.GetInstance().GetBirdById(CreateCarousel.dogId.ToString());
        cardNameLabel.text = dog.Title;
        countLabel.text = "x" + CreateCarousel.rewardCount;
    }

    // The claim button's onClick.
    public void ClaimCard()
    {
        Hide();
        QuestsBreedManager.GetInstance().nest.ClaimNest(CreateCarousel.dogId, CreateCarousel.rewardCount);
    }
}
