using data;
using UnityEngine;

namespace item
{
    /// <summary>
    /// A room item's behaviour; ItemFactory adds the one that fits the item's type.
    /// </summary>
    public class ItemController : MonoBehaviour
    {
        public ItemData itemData;

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
        }

        public void initItemSettings()
        {
            gameObject.name = itemData.name;
        }

        // An Animator starts over in its default state when its object is shown again; this puts the item's state back.
        void OnEnable()
        {
            SetItemState();
        }

        public virtual void SetItemState()
        {
        }

        // An item with no interaction of its own is moved to another room of the player's.
        public virtual void Interact()
        {
            if (util.Global.currentViewMode == util.Global.ViewMode.SELF_INTERACTION)
            {
                GameScene.instance.ShowSwitchCageView(null, itemData);
            }
        }

        // A tap on the item in the room.
        void OnClick()
        {
            Interact();
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
