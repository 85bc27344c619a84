/*
 * Adds no behaviour to ItemController, so a tap uses its default Interact.
 */
namespace item
{
    public class BirdHouseItem : ItemController
    {
    }
}
