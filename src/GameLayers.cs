/// <summary>
/// Layer numbers of the projectiles; Projectile_Enemy calls IgnoreLayerCollision(10, 9) with its own layer first.
/// </summary>
public enum GameLayers : int
{
	PROJECTILEPLAYER = 9,
	PROJECTILEENEMY = 10
}
