// The example host's prefab builder (it plays the part of Unity's prefab assets): builds the beast prefabs and
// registers each under its identity's battlePrefab key, as Addressables would hold them. Build makes new prefabs
// and identities on every call (nothing is kept between calls), so it can run again after EngineHost.Reset().
using BeastBreaker.Data;

namespace BeastBreaker.Example
{
    public static class BeastPrefabs
    {
        public const string RiggedFrogKey = "Assets/Battle/Beasts/RiggedFrog/RiggedFrog.prefab";
        public const string BeetleKey = "Assets/Battle/Beasts/Beetle/Beetle.prefab";
        public const string RiggedSharkKey = "Assets/Battle/Beasts/RiggedShark/RiggedShark.prefab";
        public const string RiggedBoarKey = "Assets/Battle/Beasts/RiggedBoar/RiggedBoar.prefab";

        // The attack zones' names (the children Beast.GetAttack finds, and the clips' Signal_TriggerAttack argument).
        public const string FrogBackKick = RiggedFrogPrefab.AttackName;
        public const string BeetleHornSweep = BeetlePrefab.AttackName;
        public const string SharkCornerBite = RiggedSharkPrefab.CornerBite;
        public const string SharkCenterSnaps = RiggedSharkPrefab.CenterSnaps;
        public const string SharkTailStrike = RiggedSharkPrefab.TailStrike;
        public const string SharkCrossAttack = RiggedSharkPrefab.CrossAttack;
        public const string BoarImpale = RiggedBoarPrefab.Impale;
        public const string BoarSwipeWest = RiggedBoarPrefab.SwipeWest;
        public const string BoarSwipeEast = RiggedBoarPrefab.SwipeEast;
        public const string BoarLungeNorth = RiggedBoarPrefab.LungeNorth;
        public const string BoarLungeSouth = RiggedBoarPrefab.LungeSouth;

        // [0] the Rigged Frog (RiggedFrogBrain), [1] the Beetle (BeetleBrain, its turn runs on its animation),
        // [2] the Rigged Shark (RiggedSharkBrain, trigger tiles), [3] the Rigged Boar (RiggedBoarBrain).
        public static BeastIdentity[] Build()
        {
            return new[]
            {
                RiggedFrogPrefab.Build(RiggedFrogKey),
                BeetlePrefab.Build(BeetleKey),
                RiggedSharkPrefab.Build(RiggedSharkKey),
                RiggedBoarPrefab.Build(RiggedBoarKey)
            };
        }
    }
}
