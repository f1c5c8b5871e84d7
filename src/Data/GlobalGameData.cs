using BeastBreaker.Data.Equipment;

namespace BeastBreaker.Data
{
    /// <summary>
    /// The game's save, kept in memory: the avatar's data. Made on first use; <see cref="NewGame"/> starts it afresh.
    /// </summary>
    public class GlobalGameData
    {
        private static GlobalGameData instance;

        public static GlobalGameData I
        {
            get
            {
                if (instance == null)
                {
                    instance = new GlobalGameData();
                }

                return instance;
            }
        }

        public AvatarData avatarData { get; private set; } = new AvatarData();

        public void NewGame()
        {
            avatarData = new AvatarData();
        }
    }

    /// <summary>
    /// The saved avatar: its equipment.
    /// </summary>
    public class AvatarData
    {
        public AvatarEquipment equipment = new AvatarEquipment();
    }
}
