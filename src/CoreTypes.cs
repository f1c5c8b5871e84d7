/*
 * Shared enums for log categories, teams, layers, attack targets and area-of-effect timing, plus
 * an interface for anything that can be named as a damage dealer.
 */
namespace BeastBreaker
{
    public enum LogFilter
    {
        System,
        Game,
        Beast,
        Audio,
        Input,
        UI,
        Save,
        Animation,
        ReactionTree,
        MissingAsset
    }

    
    public enum EntityTeam
    {
        NONE,
        PLAYERS,
        BEAST_1,
        BEAST_2,
        BEAST_3
    }


    /// <summary>
    /// Values are set explicitly and not in ascending order (AvatarAttack is 11 but listed after
    /// 17), so go by the value; Unity stores enum fields by number, so changing one changes what
    /// saved data means.
    /// </summary>
    public enum GameLayer
    {
        Default             = 0,
        DamageZone          = 9,
        BeastBarrier        = 10,
        BeastCore           = 12,
        BeastScale          = 13,
        BeastBreakable      = 17,
        AvatarAttack        = 11,
        Wall                = 14,
        PackingGuide        = 15
    }


    public enum AttackTarget
    {
        None          = 0,
        Default       = 1,
        BeastCore     = 2,
        BeastScale    = 3,
        BeastBreakable = 4,
        Avatar        = 5,
    }

    public enum AoeBehavior
    {
        None              = 0,
        FirstBounce       = 1,
        EveryBounce       = 2,
        StepInterval      = 3,
        Constant          = 4,
        EndOfMove         = 5
    }

    public interface IDamageDealer
    {
        string damageDealerName { get; }
    }
}
