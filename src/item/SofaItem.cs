namespace item
{
    public class SofaItem : JumpableItem
    {
        public override void Start()
        {
            base.Start();
            // One dog a match point.
            limit = interactionPoints.Count;
        }
    }
}
