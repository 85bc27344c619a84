/*
 * Turns a shop dog entry into a nursery egg: the player's card is spent at once, a random sex and
 * matching name are chosen, and a buy request goes out carrying the current cage's id. Both
 * callbacks run their work through GameScene.RunOnMainThread; on success the returned dog joins
 * that cage, the unlocked ids and the nest's basket, then the cage is synced.
 */
using System.Collections;
using data;
using util;
using Random = UnityEngine.Random;

namespace manager
{
    public partial class ShopDataManager
    {
        // Nurtures a dog from its card: one card of the collection is spent (if the player holds
        // it) and the server puts the new dog, as an egg, in the basket of the current room's nest.
        public void UseCreatureCard(ShopBirdData shopBirdData)
        {
            UserData userData = DataManager.GetInstanse().userData;
            // Searches the player's own cards, not this class's catalogue cards.
            CardData card = userData.cards.Find(c => c.id == shopBirdData.CardId);
            if (card != null)
            {
                card.count--;
                // A count of 1 drops to 0 and the card leaves the collection; holding no such card
                // spends nothing, yet the request still goes out.
                if (card.count <= 0)
                    userData.cards.Remove(card);
            }

            // Unity's integer Range excludes its max, so sex is 0 or 1, and 0 takes the female
            // names.
            int sex = Random.Range(0, 2);
            string[] names = sex == 0 ? UtilConstants.FEMALE_PARROT_NAMES : UtilConstants.MALE_PARROT_NAMES;
            string name = names[Random.Range(0, names.Length)];
            CageData cage = DataManager.GetInstanse().GetUserCurCage();

            DialogManager.GetInstance().ShowLoadingScreen();
            HttpClientManager.RequestObject requestObject = new HttpClientManager.RequestObject();
            requestObject.onSuccess += delegate (object response)
            {
                GameScene.instance.RunOnMainThread(delegate
                {
                    BirdData birdData = new BirdData((IDictionary)((IDictionary)response)["parrot"]);
                    if (!userData.userUnlockedPetIds.Contains(birdData.birdId))
                        userData.userUnlockedPetIds.Add(birdData.birdId);
                    cage.birds.Add(birdData);
                    Nest nest = QuestsBreedManager.GetInstance().nest;
                    nest.ChangeState(Nest.FULL_BASKET);
                    nest.InitBasketParrot(birdData);
                    GameScene.instance.callSyncCage();
                });
            };
            requestObject.onError += delegate (string error)
            {
                GameScene.instance.RunOnMainThread(delegate { DialogManager.GetInstance().HideLoadingScreen(); });
            };
            HttpClientManager.getInstance().BuyBirdAsync(userData.id, shopBirdData.BirdId, name, sex, BirdData.egg, 1, Global.sizeString, Global.animQualityString, 0, 1, cage.userCageId, requestObject);
        }
    }
}
