using System.Collections.Generic;

namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// The avatar's equipment in the save: the weapon it fights with, and the equipment put on each weapon.
    /// </summary>
    public class AvatarEquipment
    {
        public WeaponType selectedWeapon = WeaponType.Sword;

        private readonly Dictionary<WeaponType, List<Equipment>> equipped = new Dictionary<WeaponType, List<Equipment>>();

        public void Equip(WeaponType weapon, Equipment item)
        {
            if (!equipped.TryGetValue(weapon, out var items))
            {
                items = new List<Equipment>();
                equipped[weapon] = items;
            }

            items.Add(item);
        }

        public Equipment[] GetEquipped(WeaponType weapon)
        {
            return equipped.TryGetValue(weapon, out var items) ? items.ToArray() : new Equipment[0];
        }
    }
}
