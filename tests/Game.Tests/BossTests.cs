/*
 * Drives the boss fight frame by frame and checks the boss's states, weak spots, shield and scene
 * effects. StartFight, or a test's own boot, fills the boss field that State, Part, ShieldUp and
 * every helper below read, so it has to run first. Idle and Hover overwrite a state component's
 * chance fields and force that state through fsm_.ChangeState, and Until then runs frames until
 * the state machine reports the wanted state. Arrow builds a Collision whose collider sits on a
 * fresh Arrow object, and tests pass it straight to a weak spot's OnCollisionEnter.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The boss fight in Level_2's arena (host/Boss.cs): the player walks in through the entrance, the entrance
// cinematic drops the boss, and its state machine runs on the Animator's clip table. Tests steer the boss with
// its own inspector chances and hit the weak spots as an arrow would (OnCollisionEnter with an Arrow collider).
public class BossTests : GameTest
{
	Enemy_BossYao boss;

	/// <summary>
	/// Casts the state machine's current index to the boss enum; it only works once boss has been
	/// set.
	/// </summary>
	EnemyBossYaoStates State { get { return (EnemyBossYaoStates)boss.fsm_.curr_; } }
	/// <summary>
	/// First component of type T on the boss or its children; the head, knee and halo targets are
	/// reached this way.
	/// </summary>
	T Part<T>() where T : Component { return (T)boss.GetComponentInChildren(typeof(T)); }
	/// <summary>
	/// Reads the collider of the boss's child named SphereShield: an enabled collider means the
	/// shield is up.
	/// </summary>
	bool ShieldUp { get { return boss.transform.Find("SphereShield").collider.enabled; } }
	CharController Player { get { return Find<CharController>("Player"); } }

	void StartFight(bool music = true)
	{
		// A fixed seed makes the boss's random choices repeat from run to run.
		Random.seed = 1;
		Host.Boot("Level_2");
		if (!music) GameObject.Find("BossCombatAudio").SetActive(false);
		Frames(2);
		// z 416 is the arena entrance; reaching it starts the entrance cinematic, as the first
		// test shows.
		GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, 416);
		// 250 frames let the walk-in run before the boss is looked up.
		Frames(250);
		// Yao only exists once the cinematic has shown it; the first test finds no Yao before the
		// walk-in.
		boss = Find<Enemy_BossYao>("Yao");
	}

	// Runs frames until the boss is in the state (at most max frames), and one more, in which the state starts.
	void Until(EnemyBossYaoStates s, int max = 1200)
	{
		// The state is checked before each frame, so a boss already in s costs no frames here.
		for (int i = 0; i < max && State != s; i++) Frames(1);
		// Fails the test if max frames pass without reaching s.
		Assert.Equal(s, State);
		Frames(1);
	}

	static Collision Arrow()
	{
		// A bare object at the origin with only a collider; it has no Arrow component and no body.
		var arrow = Scenes.Obj("Arrow", Vector3.zero, null, "Arrow");
		Scenes.Add<SphereCollider>(arrow);
		// Only the collider is set on the Collision; its other fields keep their defaults.
		return new Collision { collider = arrow.collider };
	}

	// Straight to phase 2's hover with one attack only (the chances are the hover's own inspector values).
	EBYS_Hover Hover(int melee, int chase)
	{
		var hover = (EBYS_Hover)boss.GetComponent(typeof(EBYS_Hover));
		// With no move and no opening spawn, melee and chase are the choices the caller sets;
		// HoverDashRises passes 0 for both and still gets a dash.
		hover.chanceToMove_ = 0;
		hover.startWithSpawnMinion_ = false;
		hover.chanceToMeleeStrike_ = melee;
		hover.chanceToChaseLand_ = chase;
		// Forces the hover directly, skipping the three head hits of phase 1 that otherwise lead
		// here.
		boss.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Hover);
		Until(EnemyBossYaoStates.ES_Hover);
		return hover;
	}

	EBYS_Idle Idle(int move, int fireball, int dash)
	{
		var idle = (EBYS_Idle)boss.GetComponent(typeof(EBYS_Idle));
		// The flame wave test passes 0 for all three chances and still gets a flame wave, so that
		// is what the idle does when the others are 0.
		idle.chanceToMove_ = move;
		idle.chanceToShootFireball_ = fireball;
		idle.chanceToDashCharge_ = dash;
		boss.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Idle);
		Until(EnemyBossYaoStates.ES_Idle);
		return idle;
	}

	[Fact]
	public void WalkingInPlaysTheEntranceAndStartsTheFight()
	{
		// Boots by hand rather than through StartFight so the scene can be checked before and just
		// after the walk-in.
		Random.seed = 1;
		Host.Boot("Level_2");
		Frames(2);
		Assert.Null(GameObject.Find("Yao"));
		GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, 416);
		// 60 frames after the walk-in the boss has been shown but not yet handed control.
		Frames(60);
		boss = Find<Enemy_BossYao>("Yao");
		// Shown by the cinematic, waiting in its injured flight.
		Assert.Equal(EnemyBossYaoStates.ES_Flight, State);
		Assert.False(boss.active_);
		Assert.True(boss.anim_.GetBool("IsInjuredFlight"));
		Assert.False(ShieldUp);
		Assert.True(Find<CombatAudio>("BossCombatAudio").IsPlaying());
		Assert.True(RenderSettings.fogEndDistance > 300);
		// 200 more frames end the cinematic: the boss is active, fightBoss is set and the first
		// state is a minion spawn.
		Frames(200);
		Assert.True(boss.active_ && Globals.fightBoss);
		Assert.Equal(EnemyBossYaoStates.ES_SpawnMinion, State);
		Assert.True(ShieldUp);
		// The flame wall's script and its collider both switch on with the fight.
		Assert.True(Find<TriggeredCollisionAndParticles>("FlameWall1").active_);
		Assert.True(GameObject.Find("FlameWall1").collider.enabled);
		// The spawn has put three minions in its list by the time the boss hovers.
		Until(EnemyBossYaoStates.ES_Hover, 600);
		Assert.Equal(3, ((EBYS_SpawnMinion)boss.GetComponent(typeof(EBYS_SpawnMinion))).spawnMinionList_.Count);
	}

	[Fact]
	public void FireballOpensTheHeadAndThreeHeadHitsEndPhaseOne()
	{
		StartFight();
		// flinchTimes_ counts phase 1's head hits.
		var flinch = (EBYS_FlinchPhase1)boss.GetComponent(typeof(EBYS_FlinchPhase1));
		// Fireball only, so each cycle opens the head.
		Idle(0, 100, 0);
		for (int hit = 1; hit <= 3; hit++)
		{
			// The head is open and the shield down while the fireball returns.
			Until(EnemyBossYaoStates.ES_ShootFireballReturn);
			Assert.True(Part<HeadTarget_BossYao>().active_);
			Assert.False(ShieldUp);
			if (hit == 1) Assert.NotNull(GameObject.Find("Fireball(Clone)"));
			// The hit goes straight to the head's handler; no flight or physics is involved.
			Part<HeadTarget_BossYao>().OnCollisionEnter(Arrow());
			Frames(2);
			Assert.Equal(EnemyBossYaoStates.ES_FlinchPhase1, State);
			// The count rises by one per hit: 1, 2, then 3.
			Assert.Equal(hit, flinch.flinchTimes_);
			Assert.True(ShieldUp);
		}
		// The third flinch ends phase 1 (the count starts again) and the boss rises into phase 2.
		Until(EnemyBossYaoStates.ES_FlinchPhase2, 200);
		Assert.Equal(0, flinch.flinchTimes_);
		// Phase 2 starts with the rise, then the hover.
		Until(EnemyBossYaoStates.ES_HoverUp, 200);
		Until(EnemyBossYaoStates.ES_Hover, 400);
	}

	[Fact]
	public void FireballLeavesTheShieldHomesOnThePlayerAndKnocksThemDown()
	{
		StartFight();
		Idle(0, 100, 0);
		for (int shot = 0; shot < 3; shot++)
		{
			// Each pass waits for a new shot and then its return.
			Until(EnemyBossYaoStates.ES_ShootFireball, 600);
			Until(EnemyBossYaoStates.ES_ShootFireballReturn, 200);
			bool hit = false;
			// Up to 120 frames for the fireball to reach the player; the loop stops on the first
			// frame the player reports a hit.
			for (int i = 0; i < 120 && !hit; i++) { Frames(1); hit = Player.GotHit(); }
			Assert.True(hit);
			// FlinchType 3 on the player's Animator is the fireball's knockdown.
			Assert.Equal(3f, ((Animator)Player.GetComponent(typeof(Animator))).GetFloat("FlinchType"));
			// The head target is still active after the player has been hit.
			Assert.True(Part<HeadTarget_BossYao>().active_);
		}
	}

	[Fact]
	public void MinionsShotDeadLeaveTheNextSpawnFreeToLaunchItsOrbs()
	{
		StartFight();
		var spawn = (EBYS_SpawnMinion)boss.GetComponent(typeof(EBYS_SpawnMinion));
		// By the hover the first spawn has filled spawnMinionList_.
		Until(EnemyBossYaoStates.ES_Hover, 600);
		// A copy of the list is iterated, not the live list.
		foreach (Transform minion in spawn.spawnMinionList_.ToArray())
		{
			// Each minion gets an arrow from 3 units away with damage_ 2 and is dead 10 frames
			// later.
			EnemyTests.Shoot(minion, new Vector3(0, 0, -3)).damage_ = 2;
			Frames(10);
			Assert.True(((EnemyTarget)minion.GetComponent(typeof(EnemyTarget))).hp_ <= 0);
		}
		// With every minion dead, the boss comes round to its spawn state again.
		Until(EnemyBossYaoStates.ES_SpawnMinion, 900);
		Frames(60);
		// 60 frames into that spawn there are three minion fire orbs.
		Assert.Equal(3, Object.FindObjectsOfType(typeof(SpawnMinionFireOrb)).Length);
	}

	[Fact]
	public void BeatingTheBossPlaysTheEndingAndReturnsToLevel1()
	{
		StartFight();
		var ending = Find<CinematicEvent>("EndingCinematic");
		// Jumps straight to death, skipping the fight.
		boss.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Death);
		bool played = false;
		// Runs until the level changes, at most 1500 frames, noting whether the ending cinematic
		// was enabled on any frame; the cinematic is null-checked on each one.
		for (int i = 0; i < 1500 && Application.loadedLevelName == "Level_2"; i++) { Frames(1); played |= ending != null && ending.enabled; }
		Assert.True(played);
		Assert.Equal("Level_1", Application.loadedLevelName);
	}

	// An arena without its combat music: the death still switches on the battle's end.
	[Fact]
	public void WithoutCombatMusicTheDeathStillEndsTheBattle()
	{
		StartFight(false);
		boss.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Death);
		// Five frames are enough for the death state to start.
		Until(EnemyBossYaoStates.ES_Death, 5);
		// BossBattleEnd appears even though the combat music object was switched off.
		Assert.True(GameObject.Find("BossBattleEnd") != null);
	}

	[Fact]
	public void Level1BossWaitsInFlightAndWalkingInStartsItWithItsBattleRoar()
	{
		Random.seed = 1;
		Host.Boot("Level_1");
		Frames(70);
		Press("Jump");
		boss = Find<Enemy_BossYao>("Yao");
		Assert.Equal(EnemyBossYaoStates.ES_Flight, State);
		Assert.False(boss.active_);
		// Level_1's boss waits on the Flight bool, not on the injured flight seen in Level_2.
		Assert.True(boss.anim_.GetBool("Flight"));
		Assert.True(boss.sfxManager_.IsPlaying("YaoFly"));	// its loop, past the clip's 1 s
		// z -134 is this level's walk-in point; the battle roar starts within 10 frames.
		GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, -134);
		Until(EnemyBossYaoStates.ES_BattleRoar, 10);
		Assert.True(ShieldUp);
		Assert.True(Find<TriggeredCollisionAndParticles>("FlameWall1").active_);
		// The Animator is on the base layer's BattleRoar state.
		Assert.True(boss.anim_.GetCurrentAnimatorStateInfo(0).IsName("Base.BattleRoar"));
		Until(EnemyBossYaoStates.ES_Idle, 300);
		Assert.False(boss.sfxManager_.IsPlaying("YaoFly"));	// the flight's end stopped the loop
		// Waits up to 600 frames for the idle to choose something, then checks that the choice is
		// one of its four moves.
		for (int i = 0; i < 600 && State == EnemyBossYaoStates.ES_Idle; i++) Frames(1);
		Assert.Contains(State, new[] { EnemyBossYaoStates.ES_MoveToPoint, EnemyBossYaoStates.ES_ShootFireball, EnemyBossYaoStates.ES_ShootFlameWave, EnemyBossYaoStates.ES_DashCharge });
	}

	[Fact]
	public void FlameWaveBurnsTheFloorWhereThePlayerStoodWhenItAimed()
	{
		StartFight();
		var player = GameObject.FindWithTag("Player").transform;
		// The player stands at x 5 while the flame wave aims.
		player.position = new Vector3(5, 0, 430);
		Idle(0, 0, 0);
		Until(EnemyBossYaoStates.ES_ShootFlameWave, 300);
		Frames(70);
		// 70 frames into the wave the player steps 2 units aside.
		player.position = new Vector3(7, 0, 430);
		bool hit = false;
		for (int i = 0; i < 150; i++) { Frames(1); hit |= Player.GotHit(); }
		Transform burn = GameObject.Find("FloorBurn(Clone)").transform;
		// Within two decimals of 5: the burn follows the aimed spot, not the player's later place.
		Assert.Equal(5, burn.position.x, 2);
		// The player at x 7 is still hit within the 150 frames.
		Assert.True(hit);
		Until(EnemyBossYaoStates.ES_Idle, 200);
	}

	[Fact]
	public void IdleMovesToAWaypointAndItsDashLandsBackInIdle()
	{
		StartFight();
		// Move and dash both at 100; the test sees the move first and the dash on the next idle.
		Idle(100, 0, 100);
		Until(EnemyBossYaoStates.ES_MoveToPoint, 200);
		Until(EnemyBossYaoStates.ES_Idle, 600);
		var points = ((EBYS_MoveToPoint)boss.GetComponent(typeof(EBYS_MoveToPoint))).pointList_;
		// The boss stops within 0.5 of one of the move state's waypoints.
		Assert.Contains(points, p => (p - boss.transform.position).magnitude < 0.5f);
		Until(EnemyBossYaoStates.ES_DashCharge, 300);
		Until(EnemyBossYaoStates.ES_DashLand, 300);
		Until(EnemyBossYaoStates.ES_Idle, 300);
		// After the dash lands the boss is back at height 2, to one decimal.
		Assert.Equal(2, boss.transform.position.y, 1);
	}

	[Fact]
	public void HoverDashRisesFiveUnitsAndReturnsToHover()
	{
		StartFight();
		Hover(0, 0);
		Until(EnemyBossYaoStates.ES_DashAnticipation, 300);
		// Height when the anticipation starts.
		float y = boss.transform.position.y;
		// Its clip is 2 s long; the rise stops at 5 units.
		Frames(115);
		// Still in anticipation, so the rise is measured before the dash begins.
		Assert.Equal(EnemyBossYaoStates.ES_DashAnticipation, State);
		Assert.Equal(y + 5, boss.transform.position.y, 0.3);
		Until(EnemyBossYaoStates.ES_Dash, 20);
		Until(EnemyBossYaoStates.ES_DashReturn, 300);
		Until(EnemyBossYaoStates.ES_Hover, 600);
	}

	[Fact]
	public void ChaseClawsThePlayerAndFliesBackToItsHoverSpot()
	{
		StartFight();
		// The player is moved before the hover so the chase has z 440 to aim for.
		GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, 440);
		Hover(0, 100);
		Until(EnemyBossYaoStates.ES_ChaseLand, 300);
		// Position one frame into ChaseLand; the return must come back within 1.5 units of it.
		Vector3 spot = boss.transform.position;
		Until(EnemyBossYaoStates.ES_ChaseAttack, 900);
		bool hit = false;
		// A hit on any frame of the attack counts, up to 60 frames.
		for (int i = 0; i < 60 && State == EnemyBossYaoStates.ES_ChaseAttack; i++) { Frames(1); hit |= Player.GotHit(); }
		Assert.True(hit);
		Until(EnemyBossYaoStates.ES_ChaseReturn, 60);
		Until(EnemyBossYaoStates.ES_Hover, 600);
		Assert.True((boss.transform.position - spot).magnitude < 1.5f);
	}

	[Fact]
	public void DivesStickAndThreeUnansweredDivesSendTheBossBackToPhaseOne()
	{
		StartFight();
		// Melee only, so every hover choice is a dive.
		Hover(100, 0);
		Until(EnemyBossYaoStates.ES_MeleeStuckIdle, 600);
		// A stuck dive holds the boss at height 2.5, with the knee open and the shield down.
		Assert.Equal(2.5, boss.transform.position.y, 1);
		Assert.True(Part<KneeTarget_BossYao>().active_);
		Assert.False(ShieldUp);
		// A knee hit flinches the boss and clears the run of stuck dives.
		Part<KneeTarget_BossYao>().OnCollisionEnter(Arrow());
		Until(EnemyBossYaoStates.ES_FlinchPhase2, 5);
		Until(EnemyBossYaoStates.ES_Hover, 600);
		// Three dives in a row with no knee hit, each stuck, recovering and returning.
		for (int dive = 1; dive <= 3; dive++)
		{
			Until(EnemyBossYaoStates.ES_MeleeStuckRecover, 900);
			Until(EnemyBossYaoStates.ES_MeleeReturn, 200);
		}
		// After the third dive the boss comes down into phase 1's idle.
		Until(EnemyBossYaoStates.ES_HoverDown, 300);
		Until(EnemyBossYaoStates.ES_Idle, 300);
		// Back at the idle height of phase 1 (the boss's place when the fight was set up), with no flinch pending.
		Assert.Equal(12, boss.transform.position.y, 0);
		// 30 more frames with no change of state show that no flinch is pending.
		Frames(30);
		Assert.Equal(EnemyBossYaoStates.ES_Idle, State);
	}

	[Fact]
	public void KneeHitsFellTheBossItRecoversOnceThenAHaloHitKillsIt()
	{
		StartFight();
		var flinch2 = (EBYS_FlinchPhase2)boss.GetComponent(typeof(EBYS_FlinchPhase2));
		Hover(100, 0);
		for (int fall = 0; fall < 2; fall++)
		{
			// Preset to 2 so the next knee hit fells the boss instead of just making it flinch.
			flinch2.flinchTimes_ = 2;
			Until(EnemyBossYaoStates.ES_MeleeStuckIdle, 900);
			Part<KneeTarget_BossYao>().OnCollisionEnter(Arrow());
			Until(EnemyBossYaoStates.ES_FallOnGround, 5);
			Until(EnemyBossYaoStates.ES_GroundIdle, 200);
			Assert.True(Part<HaloTarget_BossYao>().active_);
			// The head's collider is off while the boss lies on the ground.
			Assert.False(Part<HeadTarget_BossYao>().collider.enabled);
			Assert.False(ShieldUp);
			// The second fall goes straight on to the halo hit.
			if (fall == 1) break;
			// No halo hit: the boss gets up and flies back; its dust goes, the prefab keeps its life.
			Until(EnemyBossYaoStates.ES_GroundRecover, 400);
			// The dust clone's Temporary life is 1, to one unit, while the prefab's stays 30.
			Assert.Equal(1, ((Temporary)GameObject.Find("GroundDust(Clone)").GetComponent(typeof(Temporary))).life, 1);
			Assert.Equal(30, ((Temporary)((EBYS_GroundIdle)boss.GetComponent(typeof(EBYS_GroundIdle))).prefabGroundDust_.GetComponent(typeof(Temporary))).life);
			Until(EnemyBossYaoStates.ES_GroundReturn, 200);
			Until(EnemyBossYaoStates.ES_Hover, 600);
			Assert.True(ShieldUp);
		}
		// A halo hit during the second ground idle takes the shield down at once, before any frame
		// runs.
		Part<HaloTarget_BossYao>().OnCollisionEnter(Arrow());
		Assert.False(ShieldUp);
		Until(EnemyBossYaoStates.ES_FlinchPhase3, 5);
		Until(EnemyBossYaoStates.ES_Death, 200);
		// BossBattleEnd exists by the time Death starts.
		Assert.True(GameObject.Find("BossBattleEnd") != null);
		Until(EnemyBossYaoStates.ES_DeathLoop, 300);
		var yao = boss.gameObject;
		// Waits up to 900 frames for the boss object to be destroyed; the object then compares
		// equal to null, as in Unity.
		for (int i = 0; i < 900 && yao != null; i++) Frames(1);
		Assert.True(yao == null);
		// With the boss gone, the fight flag, the flame wall and the combat music are all off.
		Assert.False(Globals.fightBoss);
		Assert.False(Find<TriggeredCollisionAndParticles>("FlameWall1").active_);
		Assert.False(Find<CombatAudio>("BossCombatAudio").IsPlaying());
	}
}
