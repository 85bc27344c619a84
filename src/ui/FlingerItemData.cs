namespace ui
{
    // An entry of a shop flinger (the shop's scrolling rows); the player's items (data.ItemData)
    // are kept in the shop's inventory row as these.
    public class FlingerItemData
    {
    }
}
