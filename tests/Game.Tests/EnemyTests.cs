// The enemies in the host's Level_1 (and Level_2): target and hit, patrol, engage and charge, Enemy_2's
// fireball and hammer dive, dodge, flinch and death, the fire orb, spawning, the claw.
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	/// <summary>
	/// Set by Boot and read by the static helpers, so every test boots first.
	/// </summary>
	static Transform player_;

	static void Boot(string scene = "Level_1")
	{
		// Seed 7 fixes the random patrols and choices for every test here.
		Random.seed = 7;
		Host.Boot(scene);
		Frames(2);
		player_ = GameObject.FindWithTag("Player").transform;
	}

	static void PlacePlayer(Vector3 p) { player_.position = p; }

	static CharController Player() { return (CharController)player_.GetComponent(typeof(CharController)); }

	static T Get<T>(string name) where T : Component { return (T)GameObject.Find(name).GetComponent(typeof(T)); }

	// An arrow like the player's, already flying at the target from 3 units away.
	internal static Arrow Shoot(Transform target, Vector3 from)
	{
		// Placed at target plus from, so from is both the offset and, reversed, the flight
		// direction.
		var go = Scenes.Obj("Arrow", target.position + from, null, "Arrow");
		// On the player's projectile layer, like the player's own arrows.
		go.layer = (int)GameLayers.PROJECTILEPLAYER;
		var body = Scenes.Add<Rigidbody>(go);
		// No gravity, so it flies straight.
		body.useGravity = false;
		Scenes.Add<SphereCollider>(go).radius = 0.1f;
		var arrow = Scenes.Add<Arrow>(go);
		// currEnemyTrans_ gives the arrow its target.
		arrow.currEnemyTrans_ = target;
		go.transform.rotation = Quaternion.LookRotation(-from);
		// Speed 40 toward the target: from (0, 0, -3) gives velocity (0, 0, 40), which closes the
		// 3 units in 0.075 s.
		body.velocity = -from.normalized * 40;
		return arrow;
	}

	[Fact]
	public void EnemyRegistersAsTargetAndAnArrowHitMakesItFlinch()
	{
		Boot();
		var target = Get<EnemyTarget>("Enemy_1");
		// The enemy is in the player's enemy list straight after boot.
		Assert.Contains(target, Player().enemyList_.Cast<EnemyTarget>());
		Shoot(target.transform, new Vector3(0, 0, -3));
		Frames(10);
		// One arrow leaves hp_ at 1 and puts Enemy_1 into its flinch state.
		Assert.Equal(1, target.hp_);
		Assert.Equal((int)Enemy1States.ES_Flinch, Get<Enemy_1>("Enemy_1").fsm_.curr_);
	}

	[Fact]
	public void EnemiesPatrolAroundTheirWanderRootAndAlongTheirBSpline()
	{
		Boot();
		var wander = Get<PatrolWander>("Enemy_1");
		// The wander root that distance is measured from.
		var root = new Vector3(110, 2.5f, 0);
		var spline = Get<PatrolBSpline>("Enemy_1_Spline");
		float farthest = 0;
		var headings = new System.Collections.Generic.HashSet<float>();
		// 180 frames, which the spline checks below read as 3 s of patrol.
		for (int i = 0; i < 180; i++)
		{
			Frames(1);
			farthest = Mathf.Max(farthest, (wander.transform.position - root).magnitude);
			// Only distinct headings are kept, so the count shows how many times the heading
			// changed.
			headings.Add(wander.heading);
		}
		// It wanders off, turns back past maxWanderDistance_ (4) and takes a new heading each second.
		Assert.InRange(farthest, 2f, 6f);
		Assert.True(headings.Count >= 3);
		// The spline patrol takes time_ (6 s) per pass: at 3 s it is at the middle node; t = 1 is the end node.
		Assert.True((spline.transform.position - new Vector3(110, 2.5f, 66)).magnitude < 0.3f);
		// Evaluate(1) returns the end node exactly.
		Assert.Equal(new Vector3(116, 2.5f, 60), spline.path_.Evaluate(1));
	}

	// PatrolWander's headings hold: each wanderer strays sideways off the line it first faced.
	[Fact]
	public void WanderingEnemiesTurnToTheHeadingsTheyPick()
	{
		Boot();
		var enemies = new[] { GameObject.Find("Enemy_1").transform, GameObject.Find("Enemy_2").transform };
		var start = enemies.Select(e => e.position).ToArray();
		// Each enemy's right axis at the start; sideways drift is measured along it.
		var side = enemies.Select(e => e.right).ToArray();
		var sideways = new float[2];
		for (int i = 0; i < 600; i++)
		{
			Frames(1);
			for (int k = 0; k < 2; k++)
				sideways[k] = Mathf.Max(sideways[k], Mathf.Abs(Vector3.Dot(enemies[k].position - start[k], side[k])));
		}
		Assert.True(sideways[0] > 1.5f && sideways[1] > 1.5f, "sideways " + sideways[0] + ", " + sideways[1]);
	}

	[Fact]
	public void Enemy1EngagesThePlayerInSightAndItsChargeKnocksThePlayerBack()
	{
		Boot();
		var enemy = Get<Enemy_1>("Enemy_1");
		// 8 units along z and 2.5 lower, which puts the player on the floor below the enemy's
		// height.
		PlacePlayer(enemy.transform.position + new Vector3(0, -2.5f, -8));
		var states = new System.Collections.Generic.List<int> { enemy.fsm_.curr_ };
		bool hit = false;
		Vector3 knock = Vector3.zero;
		for (int i = 0; i < 300 && !hit; i++)
		{
			Frames(1);
			// Records each state the first time it is entered, in order.
			if (!states.Contains(enemy.fsm_.curr_)) states.Add(enemy.fsm_.curr_);
			hit = Player().GotHit();
		}
		Assert.True(hit);
		Assert.Equal(new[] { 0, 1, 2 }, states.Take(3));
		Vector3 before = player_.position;
		Frames(60);
		Vector3 moved = player_.position - before;
		// Only the flat move counts, so y is dropped.
		moved.y = 0;
		// On failure the message shows where the player and the enemy are.
		Assert.True(moved.magnitude > 1f, moved + " " + before + " " + Get<Enemy_1>("Enemy_1").transform.position);
	}

	[Fact]
	public void Enemy2ShootsAHomingFireballThenDivesWithItsHammer()
	{
		Boot();
		var enemy = Get<Enemy_2>("Enemy_2");
		// Always shoots, so this first part sees a fireball.
		enemy.chanceToShootFireball_ = 100;
		PlacePlayer(new Vector3(140, 0, 22));
		Projectile_Enemy ball = null;
		// Up to 300 frames, stopping at the first hit and keeping the first Projectile_Enemy
		// found.
		for (int i = 0; i < 300 && !Player().GotHit(); i++)
		{
			Frames(1);
			ball = ball ?? (Projectile_Enemy)Object.FindObjectOfType(typeof(Projectile_Enemy));
		}
		Assert.NotNull(ball);
		// On failure the message lists the log lines from output.
		Assert.True(Player().GotHit(), string.Join("\n", output.Where(l => l.StartsWith("log"))));

		// With no chance to shoot it closes to attackDist_ and charges: up, then down onto the floor.
		Boot();
		// A fresh Enemy_2 from the newly booted scene.
		enemy = Get<Enemy_2>("Enemy_2");
		enemy.chanceToShootFireball_ = 0;
		// z 27, farther than the fireball case's 22.
		PlacePlayer(new Vector3(140, 0, 27));
		// Waits up to 600 frames for the hammer's ground impact effect.
		for (int i = 0; i < 600 && GameObject.Find("HammerGroundImpact(Clone)") == null; i++)
			Frames(1);
		Assert.NotNull(GameObject.Find("HammerGroundImpact(Clone)"));
		// Two frames after the impact the player has been hit.
		Frames(2);
		Assert.True(Player().GotHit(), string.Join("\n", output.Where(l => l.StartsWith("log"))));
	}

	[Fact]
	public void EnemyDodgesAnIncomingArrow()
	{
		Boot();
		Frames(150);
		var enemy = Get<Enemy_2>("Enemy_2");
		var target = Get<EnemyTarget>("Enemy_2");
		var arrow = Shoot(target.transform, new Vector3(0, 0, -6));
		// The player's release tells the target which arrow is coming.
		target.arrowIncomingTrans_ = arrow.transform;
		Frames(2);
		// The dodge makes the arrow lose its target.
		Assert.True(arrow.loseTarget_);
		Assert.Equal((int)Enemy2States.ES_Dodge, enemy.fsm_.curr_);
		Frames(30);
		Assert.Equal(2, target.hp_);
	}

	[Fact]
	public void KilledEnemyFallsDropsAnOrbThatFliesToTheLanternAndCountsInTheSave()
	{
		Boot();
		var target = Get<EnemyTarget>("Enemy_1");
		PlacePlayer(new Vector3(110, 0, -5));
		// hp_ 1, so this arrow kills.
		target.hp_ = 1;
		Shoot(target.transform, new Vector3(0, 0, -3));
		Frames(50);
		// Height at death, to check that the body drops more than 1 unit over the next 40 frames.
		float y = target.transform.position.y;
		Assert.Equal((int)Enemy1States.ES_Die, Get<Enemy_1>("Enemy_1").fsm_.curr_);
		Assert.NotNull(Object.FindObjectOfType(typeof(FireOrb)));
		Frames(40);
		Assert.True(target.transform.position.y < y - 1);
		Frames(90);
		// 90 frames later the target has been destroyed and compares equal to null.
		Assert.True(target == null);
		// The orb that reached the lantern is counted in the save's fireCount.
		Assert.Equal(1, SaveSystem.current.saveInfo.fireCount);
	}

	[Fact]
	public void CharredCorpseSpeaksAndDissolvesWhenThePlayerTouchesIt()
	{
		Boot();
		// Two frames after the player reaches (120, 0, -18), the corpse has spoken and its ash
		// effect exists.
		PlacePlayer(new Vector3(120, 0, -18));
		Frames(2);
		Assert.Contains(output, l => l.Contains("Help me!"));
		Assert.NotNull(GameObject.Find("AshParticles(Clone)"));
		Frames(90);
		Assert.Null(GameObject.Find("CharredCorpse"));
	}

	[Fact]
	public void SpawnZoneTurnedOnByItsTriggerSpawnsAtItsPointsAroundItsWanderRoot()
	{
		Boot();
		var zone = Get<EnemySpawnZone>("EnemySpawnZone");
		// SFX are muted before the spawn, so the spawned cues take volume 0.
		Get<Globals>("Globals").sfxVolumeGlobal = 0;	// SFX muted before they come
		// Stepping to (160, 0, -10) sets off the zone's trigger.
		PlacePlayer(new Vector3(160, 0, -10));
		Frames(200);
		Assert.True(zone.enabled_);
		Assert.Equal(2, zone.enemiesAlive_);
		var spawned = zone.GetComponentsInChildren(typeof(EnemyTarget)).Cast<EnemyTarget>().ToList();
		Assert.Equal(2, spawned.Count);
		Assert.All(spawned.SelectMany(t => t.GetComponentsInChildren(typeof(SoundCue)).Cast<SoundCue>()), c => Assert.Equal(0f, c.audioSource.volume));
		// Every spawn takes the zone's wander root, (160, 2.5, -24).
		Assert.All(spawned, t => Assert.Equal(new Vector3(160, 2.5f, -24), t.rootPos_));
		Assert.Contains(output, l => l.Contains("startAudio"));

		// A corpse hit again while it falls dies once: one orb, one less alive.
		spawned[0].hp_ = 1;
		// The first arrow kills it; 45 frames later, while it falls, a second arrow hits the
		// corpse.
		Shoot(spawned[0].transform, new Vector3(0, 0, -2));
		Frames(45);
		Shoot(spawned[0].transform, new Vector3(0, 0, -2));
		Frames(60);
		// One death is counted and one orb dropped: the second hit on the corpse changes nothing.
		Assert.Equal(1, zone.enemiesAlive_);
		Assert.Single(Object.FindObjectsOfType(typeof(FireOrb)));
	}

	[Fact]
	public void MinionSpawnersSpawnOnTheirTriggerOnceAndKeepTheirGroupBeaten()
	{
		Boot();
		PlacePlayer(new Vector3(130, 0, -34));
		Frames(150);
		// The level's save holds one group, false after this spawn.
		var groups = SaveSystem.current.saveInfo.currLevelInfo.undefeatedEnemyGroups;
		Assert.Equal(new[] { false }, groups);
		// Two minion clones come out.
		Assert.Equal(2, GameObject.FindObjectsOfType(typeof(Enemy_1)).Count(e => ((Enemy_1)e).name == "Minion(Clone)"));

		// Loaded again, the beaten groups stay empty.
		Boot();
		PlacePlayer(new Vector3(130, 0, -34));
		Frames(120);
		Assert.Equal(0, GameObject.FindObjectsOfType(typeof(Enemy_1)).Count(e => ((Enemy_1)e).name == "Minion(Clone)"));
	}

	[Fact]
	public void SummoningOrbFliesToItsEndPointAndAMinionComesOut()
	{
		Boot("Level_2");
		GameObject minion = null;
		// Polls up to 240 frames for the first minion clone.
		for (int i = 0; i < 240 && minion == null; i++)
		{
			Frames(1);
			minion = GameObject.Find("Minion(Clone)");
		}
		Assert.NotNull(minion);
		// It stands within 0.5 of (120, 2.5, 0).
		Assert.True((minion.transform.position - new Vector3(120, 2.5f, 0)).magnitude < 0.5f);
		Frames(70);
		// 70 frames later no MinionFireOrb is left.
		Assert.Null(GameObject.Find("MinionFireOrb"));
	}

	[Fact]
	public void ClawHitsThePlayerOnceAndSwitchesOff()
	{
		Boot();
		var claw = Get<MeleeAttackClaw>("MeleeHit");
		// At (100, 0, -15.5) the player is inside the claw's collider.
		PlacePlayer(new Vector3(100, 0, -15.5f));
		Frames(2);
		Assert.True(Player().GotHit(), string.Join("\n", output.Where(l => l.StartsWith("log"))));
		// After one hit both the script and its collider are off, so the claw cannot hit again.
		Assert.False(claw.active_);
		Assert.False(claw.collider.enabled);
	}

	[Fact]
	public void KillingHitIsNotLostWhenTheOldStateChangesOnTheNextFrame()
	{
		Boot();
		var target = Get<EnemyTarget>("Enemy_1");
		target.hp_ = 1;
		Shoot(target.transform, new Vector3(0, 0, -2));
		// Runs until the arrow lands, at most 60 frames.
		for (int i = 0; i < 60 && target.hp_ == 1; i++) Frames(1);
		Assert.Equal(0, target.hp_);
		// The player steps into engage range just as the killing arrow lands.
		PlacePlayer(target.transform.position + new Vector3(0, -2.5f, -6));
		// 60 frames later the player's arrival has not replaced the die state.
		Frames(60);
		Assert.Equal((int)Enemy1States.ES_Die, Get<Enemy_1>("Enemy_1").fsm_.curr_);
	}
}
