namespace BeastBreaker.Arenas
{
	/// <summary>
	/// Values are numbered explicitly, so renumbering changes what any cast or stored integer
	/// means.
	/// </summary>
	public enum ArenaArea
	{
		Anywhere = 0,
		InBounds = 1,
		OutOfBounds = 2,
		CenterOfArena = 3,
		EdgeOfArena = 4,
		NorthTriangle = 5,
		EastTriangle = 6,
		SouthTriangle = 7,
		WestTriangle = 8,
		NorthQuadrant = 9,
		EastQuadrant = 10,
		SouthQuadrant = 11,
		WestQuadrant = 12,
	}
}


namespace BeastBreaker.Beasts.ScalePattern
{
	public enum ScaleType
	{
		/// <summary>
		/// None is zero, so a default ScaleType is neither a scale nor a core.
		/// </summary>
		None = 0,
		Scale = 1,
		Core = 2
	}
}


namespace BeastBreaker.Beasts.Tiles
{
	// Determines the kind condition required for a tile's trigger to
	// activate. (Some of these conditions may be specific to a tile).
	public enum TriggerCondition
	{
		None = 0,
		OnImpact = 1,
		OnAttack = 2,
		OnDamage = 3,
		OnDeath = 4,
	}

	// Determines what type of action something will encounter when the trigger
	// activates.
	public enum TriggerEventType
	{
		None = 0,
		/// <summary>
		/// CustomCallback has no explicit number and takes 1 from its position.
		/// </summary>
		CustomCallback
	}
}


namespace BeastBreaker.DamageZones
{
	public enum DamageZoneTarget
	{
		None = 0,
		AvatarsOnly = 1,
		ProjectilesOnly = 2,
		AvatarsAndProjectiles = 3,
		AllEntities = 4
	}
}


namespace BeastBreaker.Player.Ability
{
	// What style of movement does this ability use?
	public enum AbilityMovementType
	{
		Player = 0,
		Projectile = 1,
		/// <summary>
		/// None is 2, not 0, so an unassigned AbilityMovementType defaults to Player.
		/// </summary>
		None = 2
	}

	// Determines whether the projectile is spawned in a particular shape
	// around it's origin (which is typically the origin of it's move, but
	// not necessarily).
	public enum ProjectileAngleShape
	{
		None = 0,
		Cone = 1,
		Circle = 2
	}

	// Determines if and how the projectile should be repeated. This is used
	// to determine how many times a projectile repeat effect process should
	// repeat itself, if at all.
	public enum ProjectileRepeatMode
	{
		// No repeat.
		None = 0,

		// Use fixed repeat value.
		Fixed = 1,

		// Use the repeat value of an action.
		Actions = 2,

		// Use the ref value for repeat found on a weapon resource.
		WeaponResource = 3
	}
}
