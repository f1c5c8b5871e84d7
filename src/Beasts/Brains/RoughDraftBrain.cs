/*
 * Brain holding five trigger areas for the four sides and the center, with no turn logic of its
 * own.
 */
namespace BeastBreaker.Beasts.Brains;

using BeastBreaker.Beasts.Tiles;

public class RoughDraftBrain : BeastBrain
{
    public TriggerArea leftArea;
    public TriggerArea rightArea;
    public TriggerArea topArea;
    public TriggerArea bottomArea;
    public TriggerArea centerArea;
}
