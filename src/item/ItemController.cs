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

        public virtual void Interact()
        {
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
