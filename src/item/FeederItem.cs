/*
 * Adds nothing to ItemController, so taps follow its default Interact.
 */
namespace item
{
    public class FeederItem : ItemController
    {
    }
}
