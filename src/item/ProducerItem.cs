using UnityEngine;

namespace item
{
    /// <summary>
    /// An item that produces goods; its countdown to the next product is the item's remaining cooldown, in seconds.
    /// </summary>
    public class ProducerItem : ItemController
    {
        public override void Update()
        {
            if (itemData != null && itemData.remainingCoolDownTime > 0)
            {
                itemData.remainingCoolDownTime = Mathf.Max(0f, itemData.remainingCoolDownTime - Time.deltaTime);
            }
        }

        // A tap shows the countdown ("1h 2m 5s")
        public override void Interact()
        {
            ProducerItemDialog dialog = GameScene.instance.producerItemDialog;
            dialog.Show(this);
            dialog.timerLbl.text = dialog.SecondsToFormattedTime(RemainingSeconds());
        }

        public int RemainingSeconds()
        {
            return Mathf.CeilToInt(itemData.remainingCoolDownTime);
        }
    }
}
