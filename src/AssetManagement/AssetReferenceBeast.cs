/*
 * Declares three serializable asset references, each binding the generic AssetReferenceComponent
 * to one component type (Beast, Essence or Avatar) and passing a GUID string unchanged to the base
 * constructor.
 */
using System;
using BeastBreaker.Beasts;
using BeastBreaker.Battle.Essences;
using BeastBreaker.AssetManagement;
using BeastBreaker.Player;

namespace BeastBreaker.AssetManagement
{
    /// <summary>
    /// A concrete non-generic subclass gives the Beast type its own reference class.
    /// </summary>
    [Serializable]
    public class AssetReferenceBeast : AssetReferenceComponent<Beast>
    {
        public AssetReferenceBeast(string guid) : base(guid)
        {
        }
    }

    [Serializable]
    public class AssetReferenceEssence : AssetReferenceComponent<Essence>
    {
        public AssetReferenceEssence(string guid) : base(guid)
        {
        }
    }

    [Serializable]
    public class AssetReferenceAvatar : AssetReferenceComponent<Avatar>
    {
        public AssetReferenceAvatar(string guid) : base(guid)
        {
        }
    }
}
