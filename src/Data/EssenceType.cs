/*
 * Names the three kinds of essence a fight can be given.
 */
namespace BeastBreaker.Data
{
    public enum EssenceType
    {
        Acid,
        Explosive,
        Poison
    }
}
