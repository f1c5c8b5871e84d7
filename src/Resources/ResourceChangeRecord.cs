namespace BeastBreaker.Resources
{
    /// <summary>
    /// One change of a Resource: the resource, its amount before and its amount after.
    /// </summary>
    public class ResourceChangeRecord
    {
        public Resource resource { get; private set; }
        public int startAmount { get; private set; }
        public int resultAmount { get; private set; }

        public ResourceChangeRecord(Resource resource, int startAmount, int resultAmount)
        {
            this.resource = resource;
            this.startAmount = startAmount;
            this.resultAmount = resultAmount;
        }
    }
}
