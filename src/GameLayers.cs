/// <summary>
/// Layer numbers of the projectiles; Projectile_Enemy ignores collisions between the two, its own layer first.
/// </summary>
public enum GameLayers : int
{
	PROJECTILEPLAYER = 9,
	PROJECTILEENEMY = 10
}
