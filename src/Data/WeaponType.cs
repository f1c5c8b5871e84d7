/*
 * Names the five weapons the avatar can equip and fight with.
 */
namespace BeastBreaker.Data
{
    public enum WeaponType
    {
        Sword,
        Bow,
        Hammer,
        Dagger,
        Spellbook
    }
}
