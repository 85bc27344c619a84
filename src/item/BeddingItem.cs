namespace item
{
    // A rug or bedding that lies under other items.
    public class BeddingItem : ItemController
    {
    }
}
