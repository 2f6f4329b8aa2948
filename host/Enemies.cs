// The enemies' part of the level scenes, east of the player's start (x >= 100): a floor, Enemy_1 and
// Enemy_2 with their WanderRoots, a B-spline patroller, a spawn zone switched on by its TriggerBox, the
// scripted minion spawners with their trigger boxes, a claw hit box, a charred corpse, and the
// prefabs (minion, fireball, fire orbs, effects).
using UnityEngine;

public static partial class Scenes
{
	// The enemy prefabs of the scene last built (the boss area may use the minion and the orb).
	public static Transform MinionPrefab, FireballPrefab, FireOrbPrefab, MinionFireOrbPrefab;

	public static readonly string[] EnemyCues = { "MinionLoop", "MinionAttack", "MinionAlert", "MinionLaunch", "MinionDiveHit",
		"MinionOnHit", "MinionDie", "MinionDisappear", "MinionDodge" };

	static partial void EnemyObjects(string scene)
	{
		if (scene != "Level_1" && scene != "Level_2") return;
		EnemyPrefabs();
		var ground = Obj("EnemyGround", new Vector3(90, -0.5f, 10));
		Add<BoxCollider>(ground).size = new Vector3(176, 1, 130);
		if (Object.FindObjectOfType(typeof(LevelInfoManager)) == null)
			Add<LevelInfoManager>(Obj("LevelInfoManager")).id = scene == "Level_1" ? 0 : 1;
		if (scene == "Level_2")
		{
			// A boss's summoning orb: it flies down to its end point and a minion comes out there.
			var summon = MinionFireOrb(new Vector3(120, 8, 0));
			summon.endPt = new Vector3(120, 2.5f, 0);
			summon.prefabMinion_ = MinionPrefab;
			return;
		}

		// A wandering Enemy_1 around its WanderRoot, and an Enemy_2 (fireball and hammer dive).
		var groupA = Obj("EnemyGroupA", new Vector3(110, 0, 0));
		Obj("WanderRoot", new Vector3(110, 2.5f, 0), groupA.transform);
		var e1 = Enemy1("Enemy_1", new Vector3(110, 2.5f, 0), groupA.transform);
		((PatrolWander)e1.GetComponent(typeof(PatrolWander))).maxWanderDistance_ = 4;
		var groupB = Obj("EnemyGroupB", new Vector3(140, 0, 35));
		Obj("WanderRoot", new Vector3(140, 3, 35), groupB.transform);
		Enemy2("Enemy_2", new Vector3(140, 3, 35), groupB.transform);

		// An Enemy_1 on a B-spline path (its sibling BSpline's children are the control points).
		var groupC = Obj("EnemyGroupC", new Vector3(110, 0, 60));
		var spline = Obj("BSpline", new Vector3(110, 2.5f, 60), groupC.transform);
		Add<UniformBSpline>(spline);
		foreach (Vector3 p in new[] { new Vector3(104, 2.5f, 60), new Vector3(110, 2.5f, 66), new Vector3(116, 2.5f, 60) })
			Obj("Node", p, spline.transform);
		var e3 = Enemy1("Enemy_1_Spline", new Vector3(104, 2.5f, 60), groupC.transform, false);
		Add<PatrolBSpline>(e3).time_ = 6;

		// A spawn zone: walking into its TriggerBox switches it on; it spawns minions at its SpawnPoints.
		var zoneObj = Obj("EnemySpawnZone", new Vector3(160, 0, -20));
		var zone = Add<EnemySpawnZone>(zoneObj);
		zone.prefabEnemyToSpawn_ = MinionPrefab;
		zone.numEnemiesToSpawn_ = 2;
		zone.maxWanderDistance_ = 5;
		foreach (Vector3 p in new[] { new Vector3(156, 3, -24), new Vector3(164, 3, -24) })
			Add<MeshRenderer>(Obj("SpawnPoint", p, zoneObj.transform));
		Add<MeshRenderer>(Obj("WanderRoot", new Vector3(160, 2.5f, -24), zoneObj.transform));
		var music = Obj("CombatAudio", zoneObj.transform);
		Add<CombatAudio>(music);
		var musicSource = (AudioSource)music.GetComponent(typeof(AudioSource));
		musicSource.clip = Clip("CombatMusic", 60);
		musicSource.playOnAwake = false;
		Add<TriggerBox>(Zone("SpawnZoneTrigger", new Vector3(160, 1, -10), new Vector3(8, 4, 4))).listeners_.Add((TriggerListener)zoneObj.GetComponent(typeof(TriggerListener)));

		// Scripted spawners of one group (0) on one trigger box: a minion comes out of each one's fire once the
		// player steps into the box, SpawnMinionDelayed's a second later.
		var spawnBox = MinionSpawner<SpawnMinion>("SpawnMinion", new Vector3(130, 2.5f, -40), null).myTriggerBox;
		MinionSpawner<SpawnMinionDelayed>("SpawnMinionDelayed", new Vector3(145, 2.5f, -40), spawnBox);

		// A claw hit box (as the boss swings it) and a charred corpse by the path.
		var claw = Obj("ClawDummy", new Vector3(100, 0, -15));
		Add<FiniteStateMachine>(claw);
		var hit = Obj("MeleeHit", new Vector3(100, 1, -15), claw.transform);
		Add<BoxCollider>(hit).size = new Vector3(1, 2, 1);
		var meleeClaw = Add<MeleeAttackClaw>(hit);
		meleeClaw.active_ = true;
		meleeClaw.enemyTrans_ = claw.transform;
		meleeClaw.knockbackForce_ = 20;
		var corpse = Obj("CharredCorpse", new Vector3(120, 0.5f, -18));
		Add<BoxCollider>(corpse).size = new Vector3(1.5f, 1, 1.5f);
		Add<CharredCorpseEffect>(corpse).corpseAudio = Effect("CorpseAudio", sound: true);
		var dissolve = Add<Dissolve>(corpse);
		dissolve.prefabAshParticles_ = Effect("AshParticles");
		dissolve.prefabSpiritParticles_ = Effect("SpiritParticles");
		Add<MeshRenderer>(Obj("CorpseMesh", corpse.transform)).material = new Material { name = "CharredDissolve" };
	}

	// The prefabs: the minion (an Enemy_1 that wanders), the fireball and the two kinds of fire orb.
	public static void EnemyPrefabs()
	{
		var orb = Obj("FireOrb");
		Add<Rigidbody>(orb).useGravity = false;
		var fireOrb = Add<FireOrb>(orb);
		fireOrb.collectionFX = Effect("FireOrbCollectFX");
		fireOrb.collectionSpeed = 10;
		fireOrb.collectionEase = 0.01f;
		FireOrbPrefab = Prefab(orb).transform;

		MinionFireOrbPrefab = Prefab(MinionFireOrb(Vector3.zero).gameObject).transform;

		var ball = Obj("Fireball", Vector3.zero, null, "ProjectileEnemy");
		ball.layer = (int)GameLayers.PROJECTILEENEMY;
		Add<Rigidbody>(ball).useGravity = false;
		Add<SphereCollider>(ball).radius = 0.3f;
		Add<EnemyTarget>(ball);
		var projectile = Add<Projectile_Enemy>(ball);
		projectile.hitVFX_ = Effect("FireballHitVFX");
		projectile.FireballOnHitAudio = Effect("FireballOnHitAudio", sound: true);
		FireballPrefab = Prefab(ball).transform;

		var minion = Enemy1("Minion", Vector3.zero, null);
		MinionPrefab = Prefab(minion).transform;
	}

	static SpawnMinionFireOrb MinionFireOrb(Vector3 position)
	{
		var summon = Obj("MinionFireOrb", position);
		Add<Rigidbody>(summon).useGravity = false;
		var summonOrb = Add<SpawnMinionFireOrb>(summon);
		summonOrb.collectionFX = Effect("MinionFireOrbFX");
		summonOrb.collectionSpeed = 6;
		summonOrb.collectionEase = 0.05f;
		return summonOrb;
	}

	// An Enemy_1: body, collider, target, state machine, sounds, wander patrol and the orb it drops.
	public static GameObject Enemy1(string name, Vector3 position, Transform parent, bool wander = true)
	{
		var go = EnemyBody(name, position, parent);
		Add<Enemy_1>(go);
		if (wander) Add<PatrolWander>(go);
		return go;
	}

	// An Enemy_2: like Enemy_1 with the Yu animator (fireball shot) and the hammer dive.
	public static GameObject Enemy2(string name, Vector3 position, Transform parent)
	{
		var go = EnemyBody(name, position, parent);
		((EnemyTarget)go.GetComponent(typeof(EnemyTarget))).hp_ = 2;
		var yu = Obj("Yu", go.transform);
		var anim = Add<Animator>(yu);
		anim.AddState("Idle", 1);
		anim.AddState("ShootFireballAnticipation", 0.5f, "ShootFireball", true, "ShootFireballRecover");
		anim.AddState("ShootFireballRecover", 0.4f, null, null, "Idle");
		anim.AddState("Die", 1, "Die", true);
		var e2 = Add<Enemy_2>(go);
		e2.prefabFireball_ = FireballPrefab;
		e2.prefabFireballCharging_ = Effect("FireballCharging");
		e2.chanceToShootFireball_ = 50;
		e2.attackPattern_.enabled_ = true;
		e2.attackPattern_.prefabHammerGroundImpact_ = Effect("HammerGroundImpact");
		e2.arrowIncomingPattern_.enabled_ = true;
		Add<PatrolWander>(go).maxWanderDistance_ = 4;
		return go;
	}

	static GameObject EnemyBody(string name, Vector3 position, Transform parent)
	{
		var go = Obj(name, position, parent);
		var body = Add<Rigidbody>(go);
		body.useGravity = false;
		body.drag = 1;
		Add<SphereCollider>(go).radius = 0.6f;
		var target = Add<EnemyTarget>(go);
		target.hp_ = 2;
		target.enemyHeight_ = 0.5f;
		Add<FireOrbHolder>(go).fireOrbPrefab = FireOrbPrefab;
		Sounds(go.transform, EnemyCues);
		return go;
	}

	// A spawner of group 0 with its hidden mesh, its inactive FireParticles child and the given trigger box, or
	// its own in front.
	static T MinionSpawner<T>(string name, Vector3 position, MyTriggerBox trigger) where T : MonoBehaviour
	{
		var go = Obj(name, position);
		Add<MeshRenderer>(go);
		Obj("FireParticles", go.transform).SetActive(false);
		if (trigger == null)
		{
			var boxObj = Zone(name + "Trigger", new Vector3(position.x, 1, position.z + 6), new Vector3(4, 4, 4));
			Add<MeshRenderer>(boxObj);
			trigger = Add<MyTriggerBox>(boxObj);
		}
		var spawner = Add<T>(go);
		var audio = Effect("MinionSummonAudio", sound: true);
		if (spawner is SpawnMinion s)
		{
			s.prefab = MinionPrefab; s.myTriggerBox = trigger; s.minionSummonAudio = audio; s.saveSystemEnabled = true;
		}
		if (spawner is SpawnMinionDelayed d)
		{
			d.prefab = MinionPrefab; d.myTriggerBox = trigger; d.minionSummonAudio = audio; d.saveSystemEnabled = true;
			d.timeDelayBeforeSpawn = 1;
		}
		return spawner;
	}
}
