// The boss arenas (the fight with Yao), each with its floor at y 0 (the boss's heights are set relative to
// it), built by one builder. Level_2's lies far down the path north of the player's start (z 410..470):
// walking in through the entrance trigger plays the entrance cinematic, whose clip events show the boss,
// drop it and start the fight. Level_1's lies south of the start (z -190..-130): Yao waits there in flight
// and walking in starts the fight. BossWatch prints what the fight shows: the boss's state changes, weak
// spots, shield, hits, fireballs, minions, walls, music.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static partial void BossObjects(string scene)
	{
		if (scene == "Level_1") BossArenaLevel1();
		if (scene == "Level_2") BossArena();
	}

	// The Animator states the EBYS_* code waits on (Base.X), with clip lengths and the bool that enters each.
	static void YaoAnimator(Animator anim)
	{
		anim.AddState("Fly", 1f);
		anim.AddState("SpawnMinion", 2f, "IsSpawningMinion", null, "Fly");
		anim.AddState("FireBall", 1.5f, "IsShooting", null, "FireBall Return");
		anim.AddState("FireBall Return", 2f, null, null, "Fly");
		anim.AddState("FlameWave", 3.5f, "IsFlameWaving", null, "Fly");
		anim.AddState("FlinchHead", 1f, "IsHeadFlinching", null, "Fly");
		anim.AddState("DashAnticipation_2", 2f, "IsDashing", null, "Fly");
		anim.AddState("MeleeAnticipation", 1.5f, "IsMeleeCharging", null, "Fly");
		anim.AddState("MeleeStuck", 1f, "IsMeleeStuck", null, "MeleeStuckIdle");
		anim.AddState("MeleeStuckIdle", 1f);
		anim.AddState("MeleeStuckRecover", 1.5f, "IsMeleeStuckRecover", null, "Fly");
		anim.AddState("FlinchKnee", 1f, "IsKneeFlinching", null, "Fly");
		anim.AddState("ChaseAttackAnticipation", 1f, "IsChaseAttacking", null, "ChaseAttack");
		anim.AddState("ChaseAttack", 1f, null, null, "Fly");
		anim.AddState("FallToGround", 1.5f, "IsFallingToGround", null, "GroundIdle");
		anim.AddState("GroundIdle", 1f);
		anim.AddState("GroundRecover", 1.5f, "IsGroundRecover", null, "Fly");
		anim.AddState("FlinchHalo", 1f, "IsHaloFlinching", null, "Death");
		anim.AddState("Death", 3f, null, null, "DeathLoop");
		anim.AddState("DeathLoop", 1f);
	}

	static GameObject Part(string name, Transform parent, Vector3 local, float radius)
	{
		var go = Obj(name, parent.position + local, parent);
		Add<SphereCollider>(go).radius = radius;
		return go;
	}

	// Children named Node1..NodeN (numbered) or all named Node.
	static Transform Nodes(string name, bool numbered, params Vector3[] points)
	{
		var parent = Obj(name, points[0]);
		for (int i = 0; i < points.Length; i++) Obj(numbered ? "Node" + (i + 1) : "Node", points[i], parent.transform);
		return parent.transform;
	}

	// The battle's end event (EBYS_Death and EBYS_Escape switch it on) of the boss last built: the world hangs the ending on it.
	public static GameObject BossBattleEnd;

	// Level_2's arena (centre z 440), entered from the south: the entrance cinematic drops the boss into the fight.
	static void BossArena()
	{
		var floor = Obj("BossPathFloor", new Vector3(0, -0.5f, 250));
		Add<BoxCollider>(floor).size = new Vector3(600, 1, 1400); // wide: missed arrows end on it
		var c = new Vector3(0, 0, 440);
		var walls = ArenaWalls(c, 1);
		var combat = (CombatAudio)GameObject.Find("BossCombatAudio").GetComponent(typeof(CombatAudio));
		var boss = Yao(c, 1, BossLevel.BL_Level_2, walls);
		var yao = boss.gameObject;
		// Yao waits hidden; the cinematic shows it (its music starts then) and drops it into the fight.
		Add<StartBossAudioOnEnabled>(yao).combatAudio = combat;
		yao.SetActive(false);

		// The entrance cinematic: shows the boss on the dummy's pose, drops it (TriggerOn) and raises the walls.
		var cine = Obj("YaoEntrance", new Vector3(0, 12, 450));
		var clip = new AnimationClip { name = "YaoEntrance", length = 4.5f };
		clip.AddEvent(new AnimationEvent { time = 0.1f, functionName = "AE_EnableDummy", intParameter = 1 });
		clip.AddEvent(new AnimationEvent { time = 4f, functionName = "AE_DropDummy" });
		clip.AddEvent(new AnimationEvent { time = 4f, functionName = "YaoAttack" });
		var anim = Add<Animation>(cine);
		anim.playAutomatically = false;
		anim.clip = clip;
		anim.AddClip(clip, clip.name);
		var cineListener = Add<TriggerListener>(cine);
		Add<EnvAnimControls>(cine);
		var dummy = Add<YaoDummy>(cine);
		dummy.dummyTransform = Obj("YaoDummyPose", new Vector3(0, 12, 450), cine.transform).transform;
		dummy.actorTransform = yao.transform;
		dummy.actorAnim = yao.transform.Find("Yao_Mesh").GetComponent(typeof(Animator)) as Animator;
		var events = Add<Event_YaoEntranceEvents>(cine);
		events.yao = yao.transform;
		events.yaoTL = boss;
		events.yaoCollisionTL1 = walls[0];
		events.yaoCollisionTL2 = walls[1];
		events.yaoCollisionTL3 = walls[2];
		events.yaoCollisionTL4 = walls[3];

		// The entrance: walking through it plays the cinematic and opens the fog.
		var entrance = Entrance(c, 1);
		((TriggerBox)entrance.GetComponent(typeof(TriggerBox))).listeners_.Add(cineListener);
		Add<FogAdjustmentYaoIntro>(entrance);

		// The bow's aim camera pitches up far enough here to see the flying boss's head and halo.
		var aim = Object.FindObjectOfType(typeof(AimCamera)) as AimCamera;
		if (aim != null) aim.limits.yMin = -50;
	}

	// Level_1's arena (centre z -160), south of the start along x = 0 (z < -20 holds no other area's objects),
	// entered from the north: Yao waits there in flight; walking in starts the fight with its battle roar,
	// and its TriggerBossCollisions raises the flame walls.
	static void BossArenaLevel1()
	{
		Add<BoxCollider>(Obj("BossPath", new Vector3(0, -0.5f, -40))).size = new Vector3(4, 1, 42);
		Add<BoxCollider>(Obj("BossPathFloor", new Vector3(0, -0.5f, -160))).size = new Vector3(200, 1, 200);
		var c = new Vector3(0, 0, -160);
		var walls = ArenaWalls(c, -1);
		var boss = Yao(c, -1, BossLevel.BL_Level_1, walls);
		Add<TriggerBossCollisions>(boss.gameObject).trigList_.AddRange(walls);
		((TriggerBox)Entrance(c, -1).GetComponent(typeof(TriggerBox))).listeners_.Add((TriggerListener)boss.GetComponent(typeof(TriggerListener)));
	}

	// The arena's four flame walls around its centre c (dir 1: entered from lower z, -1: from higher z), off
	// until the fight starts, each pushing the player back inward; and the boss's music.
	static List<TriggeredCollisionAndParticles> ArenaWalls(Vector3 c, float dir)
	{
		var walls = new List<TriggeredCollisionAndParticles>();
		foreach (var w in new[] { new Vector3(0, 2, -30 * dir), new Vector3(0, 2, 30 * dir), new Vector3(-30, 2, 0), new Vector3(30, 2, 0) })
		{
			var wall = Obj("FlameWall" + (walls.Count + 1), c + w);
			wall.transform.LookAt(c + new Vector3(0, 2, 0));
			Add<BoxCollider>(wall).size = new Vector3(60, 4, 1);
			Add<MeshRenderer>(wall);
			Add<ParticleSystem>(wall);
			Add<TriggerListener>(wall);
			walls.Add(Add<TriggeredCollisionAndParticles>(wall));
			Add<FlameWallCollHit>(wall);
		}

		var music = Obj("BossCombatAudio", c);
		var source = Add<AudioSource>(music);
		source.clip = Clip("BossBattle", 180);
		source.loop = true;
		source.playOnAwake = false;
		Add<CombatAudio>(music);
		return walls;
	}

	// The entrance trigger, 5 units inside the near wall.
	static GameObject Entrance(Vector3 c, float dir)
	{
		var entrance = Zone("YaoEntranceTrigger", c + new Vector3(0, 1, -25 * dir), new Vector3(80, 4, 2));
		entrance.layer = 2; // Ignore Raycast: the bow's aim-assist ray from the arena's edge passes it
		Add<TriggerListener>(entrance);
		Add<TriggerBox>(entrance);
		return entrance;
	}

	// Yao for the arena centred on c (dir as for its walls), at the far side, 12 up: the body, its weak spots,
	// shield, claw and fireball spawner, every state of its machine with its prefabs, waypoints and spawn points.
	static Enemy_BossYao Yao(Vector3 c, float dir, BossLevel level, List<TriggeredCollisionAndParticles> walls)
	{
		System.Func<float, float, float, Vector3> at = (x, y, z) => c + new Vector3(x, y, z * dir);
		var combat = (CombatAudio)GameObject.Find("BossCombatAudio").GetComponent(typeof(CombatAudio));
		var yao = Obj("Yao", at(0, 12, 10));
		// The body's collider lies on a layer of its own, which the bow's aim-assist ray (layers 0 and 3) passes by.
		Add<SphereCollider>(yao).radius = 1.2f;
		yao.layer = 8;
		Add<Rigidbody>(yao).isKinematic = true;
		var boss = Add<Enemy_BossYao>(yao);
		boss.bossLevel_ = level;
		Add<TriggerListener>(yao);
		Add<EnemyTarget>(yao);
		boss.sfxManager_ = Sounds(yao.transform, "YaoFly", "YaoInjuredFly", "YaoIdle", "YaoGroundStruggle", "YaoMeleeIdle", "YaoReturn",
			"YaoRoar", "YaoFalls", "YaoRecover", "YaoRecover2", "YaoOnHit", "YaoShootFail", "YaoShoot", "YaoFireLaunch", "YaoFlamewave",
			"YaoDash", "YaoDashRoar", "YaoDashLand", "YaoWeaknessOnHit", "YaoDie", "YaoDissolve");

		var mesh = Obj("Yao_Mesh", yao.transform);
		var animator = Add<Animator>(mesh);
		YaoAnimator(animator);
		// Level_1's Yao roars when its flight ends (TriggerOn leaves ES_Flight).
		if (level == BossLevel.BL_Level_1) animator.AddState("BattleRoar", 2.5f, "Flight", false, "Fly");
		Add<MeshRenderer>(mesh).materials = new[] { new Material { name = "YaoBody" }, new Material { name = "YaoDissolve" } };
		var shield = Part("SphereShield", yao.transform, Vector3.zero, 3.5f);
		shield.tag = "EnemyShield";
		Add<ParticleSystem>(shield);
		shield.collider.enabled = false;
		var head = Part("HeadTarget", yao.transform, new Vector3(0, 2, 0.5f), 1);
		Add<EnemyTarget>(head).enabled_ = false;
		Add<HeadTarget_BossYao>(head);
		var knee = Part("KneeTarget", yao.transform, new Vector3(0, -2, 0.5f), 1);
		var kneeTarget = Add<EnemyTarget>(knee);
		kneeTarget.enabled_ = false;
		kneeTarget.invincible_ = true;
		Add<KneeTarget_BossYao>(knee);
		var halo = Part("HaloTarget", yao.transform, new Vector3(0, 3.5f, -0.5f), 1);
		var haloTarget = Add<EnemyTarget>(halo);
		haloTarget.enabled_ = false;
		haloTarget.invincible_ = true;
		Add<HaloTarget_BossYao>(halo);
		for (int i = 1; i <= 4; i++) Add<ParticleSystem>(Obj("WeakSpot" + i, yao.transform));
		// Between the hands, in front of the shield (radius 3.5), so that the fireball (radius 0.5) leaves it free.
		Obj("Fireball_Spawner", yao.transform.position + new Vector3(0, 1, 4.5f), yao.transform);
		var claw = Obj("MeleeHit", yao.transform.position + new Vector3(0, -1, 4), yao.transform);
		Add<BoxCollider>(claw).size = new Vector3(3, 3, 4);
		claw.collider.enabled = false;
		Add<MeleeAttackClaw>(claw);

		// Every state of the boss's machine, each registering its slot in Start.
		Add<EBYS_Flight>(yao);
		Add<EBYS_BattleRoar>(yao);
		Add<EBYS_IdleToFlight>(yao);
		Add<EBYS_InjuredFlightToIdle>(yao);
		// Phase 1's attack chances: what fireball and dash leave goes to the flame wave.
		var idle = Add<EBYS_Idle>(yao);
		idle.chanceToShootFireball_ = 50;
		idle.chanceToDashCharge_ = 20;
		Add<EBYS_MoveToPoint>(yao).pointListParent_ = Nodes("YaoPoints", true, at(-3, 12, 2), at(0, 12, 6), at(3, 12, 2), at(0, 12, -2));
		var shoot = Add<EBYS_ShootFireball>(yao);
		shoot.prefabFireCharge_ = Effect("FireCharge", 2);
		// The fireball flies on the enemies' projectile layer (which the player's arrows pass by) and lives long
		// enough to cross the arena.
		var fireball = Obj("Fireball", Vector3.zero, null, "ProjectileEnemy");
		fireball.layer = (int)GameLayers.PROJECTILEENEMY;
		Add<Rigidbody>(fireball).useGravity = false;
		Add<SphereCollider>(fireball).radius = 0.5f;
		Add<EnemyTarget>(fireball);
		Add<Projectile_Enemy>(fireball).timerMax_ = 3;
		shoot.prefabFireball_ = Prefab(fireball).transform;
		Add<EBYS_ShootFireballReturn>(yao);
		var flame = Add<EBYS_ShootFlameWave>(yao);
		flame.prefabFlameBreath_ = Effect("FlameBreath", 1000);
		flame.prefabFireCharge_ = shoot.prefabFireCharge_;
		flame.flameWallPosY_ = 0;
		var burn = Obj("FloorBurn");
		Add<ParticleSystem>(burn);
		Add<MeshRenderer>(burn);
		var coll = Zone("Coll", Vector3.zero, new Vector3(10, 2, 10), burn.transform, 1);
		coll.collider.enabled = false;
		Add<FlameWave_HitBox>(coll);
		flame.prefabFlameWall_ = Prefab(burn).transform;
		Add<EBYS_ShootFail>(yao);
		Add<EBYS_FlinchPhase1>(yao);
		Add<EBYS_DashCharge>(yao).hitY_ = 0;
		Add<EBYS_DashLand>(yao).stopY_ = 2;
		Add<EBYS_HoverUp>(yao);
		Add<EBYS_Hover>(yao);
		Add<EBYS_HoverDown>(yao);
		Add<EBYS_MeleeAnticipation>(yao);
		Add<EBYS_MeleeCharge>(yao).hitY_ = 2.5f;
		var stuck = Add<EBYS_MeleeStuck>(yao);
		stuck.prefabFissureFX = Effect("FissureFX", 3);
		Add<EBYS_MeleeStuckIdle>(yao);
		Add<EBYS_MeleeStuckRecover>(yao);
		var spline = Nodes("YaoReturnSpline", true, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero);
		Add<EBYS_MeleeReturn>(yao).bSpline_ = Add<YaoUniformBSpline>(spline.gameObject);
		Add<EBYS_FlinchPhase2>(yao);
		Add<EBYS_DashAnticipation>(yao);
		Add<EBYS_Dash>(yao).offsetY_ = 0;
		Add<EBYS_DashReturn>(yao);
		Add<EBYS_ChaseLand>(yao).stopY_ = 2;
		Add<EBYS_Chase>(yao);
		Add<EBYS_ChaseAttackAnticipation>(yao);
		Add<EBYS_ChaseAttack>(yao).stopY_ = 2.8f;
		Add<EBYS_ChaseReturn>(yao);
		var spawn = Add<EBYS_SpawnMinion>(yao);
		// The minions fly at the height of the game's other minions.
		spawn.spawnPointListParent_ = Nodes("YaoSpawnPoints", false, at(-10, 2.5f, -10), at(10, 2.5f, -10), at(0, 2.5f, 5));
		// The game's own minion, as the spawn zones bring: an Enemy_1 with its target, body and collider.
		spawn.prefabMinion_ = MinionPrefab;
		var orb = Obj("SpawnMinionFireOrb");
		Add<Rigidbody>(orb).useGravity = false;
		var fireOrb = Add<SpawnMinionFireOrb>(orb);
		fireOrb.collectionFX = Effect("OrbCollectFX", 1);
		fireOrb.collectionSpeed = 15;
		fireOrb.collectionEase = 0.05f;
		spawn.prefabSpawnMinionFireOrb_ = Prefab(orb).transform;
		Add<EBYS_FallOnGround>(yao);
		Add<EBYS_GroundIdle>(yao).prefabGroundDust_ = Effect("GroundDust", 30);
		Add<EBYS_GroundRecover>(yao);
		Add<EBYS_GroundReturn>(yao);
		Add<EBYS_GroundHitRecover>(yao);
		Add<EBYS_FlinchPhase3>(yao);
		BossBattleEnd = Obj("BossBattleEnd");
		BossBattleEnd.SetActive(false);
		Add<EBYS_Death>(yao).bossBattleEndEvent = BossBattleEnd.transform;
		var deathLoop = Add<EBYS_DeathLoop>(yao);
		deathLoop.prefabGroundDust_ = Effect("DeathDust", 3);
		var escape = Add<EBYS_Escape>(yao);
		escape.combatAudio = combat;
		escape.bossBattleEndEvent = BossBattleEnd.transform;
		escape.objectToFlyTo_ = Obj("YaoEscapePoint", at(0, 40, 160)).transform;
		deathLoop.yaoCollisionTL1 = escape.yaoCollisionTL1 = walls[0];
		deathLoop.yaoCollisionTL2 = escape.yaoCollisionTL2 = walls[1];
		deathLoop.yaoCollisionTL3 = escape.yaoCollisionTL3 = walls[2];
		deathLoop.yaoCollisionTL4 = escape.yaoCollisionTL4 = walls[3];

		var watch = Add<BossWatch>(Obj("BossWatch", c));
		watch.line_ = "boss at {0:0.00}s: {1} {2}";
		watch.boss = boss;
		watch.wall = walls[0];
		watch.music = combat;
		return boss;
	}
}

// Prints what the fight shows as it changes: the boss's state, its weak spots and shield, the player being hit,
// its flight and roar, a fireball in flight, the minions alive and the orbs bringing them, the walls and the music.
public class BossWatch : Watcher
{
	public Enemy_BossYao boss;
	public TriggeredCollisionAndParticles wall;
	public CombatAudio music;

	protected override void LateUpdate()
	{
		// Quiet while the player is away from the arena (the watch stands at its centre).
		GameObject player = GameObject.FindWithTag("Player");
		if (player == null || (player.transform.position - transform.position).magnitude > 80) return;
		if (boss != null && boss.gameObject.activeInHierarchy)
		{
			Note("state", boss.active_ ? ((EnemyBossYaoStates)boss.fsm_.curr_).ToString() : "inactive in " + (EnemyBossYaoStates)boss.fsm_.curr_);
			Note("shield", boss.transform.Find("SphereShield").collider.enabled ? "up" : "down");
			Note("head", ((HeadTarget_BossYao)boss.GetComponentInChildren(typeof(HeadTarget_BossYao))).active_ ? "open" : "closed");
			Note("knee", ((KneeTarget_BossYao)boss.GetComponentInChildren(typeof(KneeTarget_BossYao))).active_ ? "open" : "closed");
			Note("halo", ((HaloTarget_BossYao)boss.GetComponentInChildren(typeof(HaloTarget_BossYao))).active_ ? "open" : "closed");
			if (boss.playerController_ != null) Note("player", boss.playerController_.GotHit() ? "hit" : "ok");
			Note("flight", boss.anim_ == null ? "-" : boss.anim_.GetBool("Flight") ? "flying" : boss.anim_.GetBool("IsInjuredFlight") ? "injured flight" : "-");
			Note("roar", boss.sfxManager_.transform.Find("YaoRoar").audio.isPlaying ? "roars" : "-");
			Note("fireball", GameObject.Find("Fireball(Clone)") ? "in flight" : "none");
			var spawn = (EBYS_SpawnMinion)boss.GetComponent(typeof(EBYS_SpawnMinion));
			Note("minions", spawn.spawnMinionList_.Count(t => t != null && ((EnemyTarget)t.GetComponent(typeof(EnemyTarget))).hp_ > 0) + " alive, orbs " + FindObjectsOfType(typeof(SpawnMinionFireOrb)).Length);
		}
		else if (last_.ContainsKey("state")) Note("state", "gone");
		Note("walls", wall.active_ ? "on" : "off");
		Note("music", music.IsPlaying() ? "playing" : "stopped");
	}
}
