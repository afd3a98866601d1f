/*
 * Tests the rival NpcCar in a loaded race: how far it leads, how it dodges obstacles, and how it
 * takes, keeps and uses props and is hit by them. It also checks the ranks among the cars, its
 * speed, a plane's bullet and the player's pet. Races load through RaceTests.Race. Helpers build a
 * second rival ahead of the first (Leader), place pooled items (Prop) and find a level with a
 * prop-race mission. Most tests call the rival's methods directly and then check lanes, props,
 * ranks and distances after a counted number of frames or seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rivals in a race on Game_EN: the NpcCar's lead and catch, its lanes, props and hits, the ranks, a plane's
// bullet and the player's pet.
public class RivalsTests
{
    /// <summary>
    /// Each test gets a fresh engine and main form, with the guide off.
    /// </summary>
    public RivalsTests()
    {
        SceneFixture.Start();
        PlayerData.UpdateIsGuiding(false);
    }

    private static NpcCar Race(Game.GameMode mode, int level)
    {
        // The scene's own rival is returned once the race is ready.
        RaceTests.Race(mode, level);
        return NpcCar.instance;
    }

    // The first level with a prop-race mission, as the data has it.
    private static int PropRaceLevel()
    {
        // Levels are scanned in order, and each level's missions in order. The first prop-race
        // match wins, and -1 is returned when there is none.
        LevelMissionManager m = LevelMissionManager.GetInstace();
        for (int i = 0; i < m.LevelAmount; i++)
        {
            foreach (LevelMission mission in m.GetLevelMission(i))
            {
                if (mission.Type == LevelMission.MissionType.PropRace) return i;
            }
        }
        return -1;
    }

    private static Scene Road(int i)
    {
        return GameObject.Find("/Game/Scene" + i).GetComponent<Scene>();
    }

    /// <summary>
    /// The node is found under the car body by its path; its own active flag is read, not whether
    /// it shows in the scene.
    /// </summary>
    private static bool On(NpcCar car, string path)
    {
        return car.carBody.Find(path).gameObject.activeSelf;
    }

    // A second NpcCar, one scene ahead and standing: first in rank, then the scene's NpcCar, then the player.
    private static NpcCar Leader(NpcCar a)
    {
        NpcCar b = Object.Instantiate(a);
        EngineHost.RunFrames(1);
        b.updateScene(Road(1));
        // The game's rival list is replaced with both cars, so both are ranked; two frames then
        // let the ranks update.
        Game.instance.npcCars = new NpcCar[] { a, b };
        EngineHost.RunFrames(2);
        Assert.Equal(1, b.getRankIdx());
        Assert.Equal(2, a.getRankIdx());
        // The player is third, behind both rivals.
        Assert.Equal(3, UIGameForm.Instance.PropRaceRank);
        return b;
    }

    private static Item Prop(string name, Scene scene, Vector3 pos)
    {
        // The item comes from the game's pool; the crash test below shows the same object coming
        // back.
        Item item = Game.instance.getItem(name);
        item.isDynamic = true;
        item.updateScene(scene);
        item.reset();
        // The position is set last, after reset.
        item.transform.position = pos;
        return item;
    }

    [Fact]
    public void TheEnemyLeadsUpToItsMaxSlowsAfterTheKeepDistanceAndTheCatchWinsTheLevel()
    {
        Race(Game.GameMode.Rand, 6);
        // One banana is placed 250 m along scene 2, within the blast range. The other, in scene 1,
        // is off at x 300 and must survive.
        Item near = Prop("Banana", Road(2), new Vector3(0f, 0f, 250f)), far = Prop("Banana", Road(1), new Vector3(300f, 0f, 150f));
        float max = 0f, last = float.MaxValue;
        SceneFixture.RunUntil(delegate
        {
            // The largest lead is tracked over every frame. Once the player is past
            // Game.npcKeepDis, the lead may only stay or shrink from frame to frame.
            max = Mathf.Max(max, NpcCar.playerDisZ);
            if (Game.distance + PlayerCar.curSplineDis > Game.npcKeepDis)
            {
                Assert.True(NpcCar.playerDisZ <= last);
                last = NpcCar.playerDisZ;
            }
            return Game.levelComplete;
        }, 1500);
        // The lead reaches Game.npcMaxDis exactly and no more.
        Assert.Equal(Game.npcMaxDis, max);
        Assert.True(NpcCar.catched && last < Game.npcMaxDis);
        // The items within 250 m of the player's car blow up; a crashed prop goes back to the pool.
        Assert.False(near.gameObject.activeSelf);
        Assert.True(SceneFixture.Shown("/BombEffect(Clone)"));
        // The far banana is still the first item of scene 1.
        Assert.Equal(far, Road(1).items[0]);
        Assert.Same(near, Game.instance.getItem("Banana"));
        Assert.False(SceneFixture.Shown(SceneFixture.UI + "UIGameForm/EnemyDis"));
        SceneFixture.RunUntil(delegate { return SceneFixture.Shown(SceneFixture.POP + "UIVictoryForm"); }, 300);
        Assert.True(UIGameForm.Instance.CatchEnemy);
        // The level state's bit 0 marks the catch: a state of SALT + 5 gives 5 & 1 = 1.
        Assert.Equal(1, (PlayerData.LevelData[6, PlayerData.LEVEL_DATA_STATE] - PlayerData.SALT) & 1);
        Assert.False(SceneFixture.Shown("/BombEffect(Clone)"));
    }

    [Fact]
    public void AnObstacleSendsItToAnotherLaneOrOverIt()
    {
        NpcCar npc = Race(Game.GameMode.Level, 0);
        Item moving = Prop("Banana", Road(0), Vector3.zero);
        // With a moved object, the banana counts as a moving obstacle in lane 1, while the rival
        // is in the middle lane 0.
        moving.movedObj = moving.transform;
        moving.roadIdx = 1;
        npc.setRoadIdx(0);
        npc.findObstacle(moving);               // away from the moving obstacle's lane
        Assert.Equal(-1, npc.getCurRoadIdx());
        npc.findObstacle(moving);               // from a side lane to the middle
        Assert.Equal(0, npc.getCurRoadIdx());
        moving.movedObj = null;
        npc.findObstacle(moving);               // not back to the lane it just left
        Assert.Equal(1, npc.getCurRoadIdx());
        moving.canBeJump = true;
        npc.findObstacle(moving);               // over it, in its lane
        Assert.Equal(1, npc.getCurRoadIdx());
        // The jump gives the rival an upward speed of exactly 16.
        Assert.Equal(16f, npc.rigidbody.velocity.y);
    }

    [Fact]
    public void ARandomPropIsKeptByTheLeaderAndUsedWhenBehindOrAtOnceWhenEasy()
    {
        NpcCar a = Race(Game.GameMode.Level, 0), b = Leader(a);
        // The prop is reset and a random one eaten each frame until it is a UFO or a missile, for
        // at most 600 frames.
        SceneFixture.RunUntil(delegate
        {
            b.curPropType = Game.PropType.None;     // no earlier prop used on the way
            b.eatProp(Item.ItemType.RandProp);
            return b.curPropType == Game.PropType.UFO || b.curPropType == Game.PropType.Missile;
        }, 600);
        // As leader, the rival still holds the prop five frames later.
        EngineHost.RunFrames(5);
        Assert.NotEqual(Game.PropType.None, b.curPropType);
        b.updateScene(Road(0));                 // now last
        EngineHost.RunFrames(2);
        // Once it ranks last, it has used the prop within two frames.
        Assert.Equal(3, b.getRankIdx());
        Assert.Equal(Game.PropType.None, b.curPropType);
        // With the setting used here, a random prop eaten is spent at once, leaving no prop held.
        b.resetNpcIQ(1, 0.02f);
        b.eatProp(Item.ItemType.RandProp);
        Assert.Equal(Game.PropType.None, b.curPropType);
    }

    [Fact]
    public void ABananaGoesBehindInTheLaneOfTheCarBehindAndAMissileAtTheCarAhead()
    {
        NpcCar a = Race(Game.GameMode.Level, 0), b = Leader(a);
        b.curPropType = Game.PropType.Banana;
        // Telling the leader its rank lets it drop the banana it holds.
        b.updateRankIdx(1);
        EngineHost.RunSeconds(0.6f);
        Item banana = b.getCurScene().items[0];
        Assert.Equal("Banana", banana.name);
        Assert.True(banana.gameObject.activeSelf);
        // The banana lies 1.5 m behind the leader's body, which has moved into the lane of the car
        // behind.
        Assert.Equal(b.carBody.position.z - 1.5f, banana.transform.position.z, 3);
        Assert.Equal(a.getCurRoadIdx(), b.getCurRoadIdx());
        a.curPropType = Game.PropType.Missile;
        a.useProp();
        // Firing at the car ahead first shows an aim arrow on the leader.
        Assert.True(On(b, "AimArrow/AimArrow(Clone)"));
        EngineHost.RunSeconds(0.4f);
        Item missile = a.getCurScene().items[0];
        Assert.Equal("Missile", missile.name);
        Vector3 aim = b.carBody.position - missile.transform.position;
        // A dot product above 0.999 means the missile points at the leader within about 2.6
        // degrees.
        Assert.True(Vector3.Dot(missile.transform.forward, aim.normalized) > 0.999f);
        a.curPropType = Game.PropType.UFO;      // at the leader
        a.useProp();
        Assert.True(On(b, "UFO/UFO(Clone)"));
        EngineHost.RunSeconds(1.1f);
        // The UFO on the leader is gone 1.1 seconds later.
        Assert.False(On(b, "UFO"));
    }

    [Fact]
    public void InAPropRaceItGoesRoundABoxToTakeOneOnItsLaneAndDropsItsBananaBehindWithoutMeetingIt()
    {
        NpcCar npc = Race(Game.GameMode.Level, PropRaceLevel());
        Random.InitState(1);                    // the box holds a banana
        // The boxes are copied before the race starts, since a taken box leaves its scene.
        List<Item> boxes = new List<Item>(Road(0).items);
        int lane = npc.getCurRoadIdx();
        SceneFixture.RunUntil(delegate { return npc.curPropType != Game.PropType.None; }, 600);
        Item box = boxes.Find(delegate (Item b) { return null == b.getCurScene(); });
        Assert.False(box.gameObject.activeSelf);
        // The box taken lies in the rival's lane: lane -1 with a road width of 3 puts it at x -3.
        Assert.Equal(npc.getCurRoadIdx() * Game.instance.roadWidth, box.transform.position.x);
        // Lanes -1, 0 and 1 index boxes 0, 1 and 2, so this is the box of the starting lane.
        Assert.NotNull(boxes[lane + 1].getCurScene());  // the box of the lane it started on, gone round
        Assert.Equal(Game.PropType.Banana, npc.curPropType);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(Game.PropType.None, npc.curPropType);
        // The dropped banana is the last item added to scene 0, more than 5 m behind the rival.
        Item banana = Road(0).items[Road(0).items.Count - 1];
        Assert.Equal("Banana", banana.name);
        Assert.True(banana.gameObject.activeSelf);
        Assert.True(banana.transform.position.z < npc.carBody.position.z - 5f);
    }

    [Fact]
    public void AMissileFliesToTheCarAheadAndItsHitStopsItForASecondUnlessAShieldTakesIt()
    {
        NpcCar a = Race(Game.GameMode.Level, PropRaceLevel()), b = Object.Instantiate(a);
        EngineHost.RunFrames(1);                // b stands at the start of the road: last, a just ahead of it
        // Both rivals are ranked, and after a second the copy is third.
        Game.instance.npcCars = new NpcCar[] { a, b };
        EngineHost.RunSeconds(1f);
        Assert.Equal(3, b.getRankIdx());
        b.curPropType = Game.PropType.Missile;
        b.useProp();
        EngineHost.RunSeconds(0.35f);
        Item missile = GameObject.Find("/Missile").GetComponent<Item>();
        // The missile closes in by more than 1.5 m over five frames.
        float dis = Vector3.Distance(missile.transform.position, a.carBody.position);
        EngineHost.RunFrames(5);
        Assert.True(Vector3.Distance(missile.transform.position, a.carBody.position) < dis - 1.5f);
        SceneFixture.Tap(SceneFixture.UI + "UIGameForm/Pause");     // it waits while the race is paused
        Vector3 at = missile.transform.position;
        EngineHost.RunFrames(5);
        Assert.Equal(at, missile.transform.position);
        // Two frames after the pause form closes, the race goes on and the missile reaches its
        // target.
        SceneFixture.Tap(SceneFixture.POP + "UIPauseForm/Close", 2);
        // A hit takes the missile out of its scene.
        SceneFixture.RunUntil(delegate { return null == missile.getCurScene(); }, 120);
        Assert.False(missile.gameObject.activeSelf);
        Assert.True(SceneFixture.Shown("/BombEffect(Clone)"));
        // The hit car's passed time stays frozen for 0.9 seconds, then moves again by 1.2 seconds.
        float t = a.getPassedTime();
        EngineHost.RunSeconds(0.9f);
        Assert.Equal(t, a.getPassedTime());
        EngineHost.RunSeconds(0.3f);
        Assert.True(a.getPassedTime() > t);
        a.resetNpcIQ(3, 0.02f);                 // a hard one raises a shield it holds
        a.curPropType = Game.PropType.Shield;
        // Eating a missile while holding a shield uses the shield: no shield effect is left
        // afterwards, and the car keeps moving.
        a.eatProp(Item.ItemType.Missile);
        Assert.False(On(a, "NpcEffect(Clone)/ShieldEffect"));
        t = a.getPassedTime();
        EngineHost.RunSeconds(0.2f);
        Assert.True(a.getPassedTime() > t);
    }

    [Fact]
    public void ItsSpeedIsSetByResetNpcIQAndASpeedPropBoostsItUntilItEnds()
    {
        NpcCar npc = Race(Game.GameMode.Level, PropRaceLevel());
        // Any speed boost is cleared before the base speed is measured.
        npc.eatSpeed(false);
        npc.resetNpcIQ(2, 0.02f);               // 0.02 * 250 = 5 m/s
        EngineHost.RunSeconds(2f);
        float p = npc.getPassedTime();
        EngineHost.RunSeconds(1f);
        // Passed time is multiplied by the spline length to give metres: about 5 in one second.
        Assert.InRange((npc.getPassedTime() - p) * npc.getCurSplineLen(), 4.8f, 5.2f);
        npc.eatSpeed(true, 2f);
        Assert.True(On(npc, "NpcEffect(Clone)/SpeedEffect"));
        EngineHost.RunSeconds(1f);
        p = npc.getPassedTime();
        EngineHost.RunSeconds(0.5f);
        // During the boost the car covers 4.2 to 4.6 m in half a second, that is 8.4 to 9.2 m/s.
        Assert.InRange((npc.getPassedTime() - p) * npc.getCurSplineLen(), 4.2f, 4.6f);
        // At 2.1 seconds after the boost began, its effect is off.
        EngineHost.RunSeconds(0.6f);
        Assert.False(On(npc, "NpcEffect(Clone)/SpeedEffect"));
    }

    [Fact]
    public void APlaneBulletFliesAtItsTargetAndIsRecycledAfterThreeSeconds()
    {
        Race(Game.GameMode.Level, 0);
        PlaneBullet bullet = Object.Instantiate(Resources.Load<PlaneBullet>("Props/PlaneBullet"));
        Transform from = new GameObject("From").transform, to = new GameObject("To").transform;
        // The target is about 100 m from the origin, since √(60² + 5² + 80²) ≈ 100.1, so a
        // distance of 69 to 71 after one second means the bullet flew about 30 m.
        to.position = new Vector3(60f, 5f, 80f);
        bullet.reset(from, to);
        EngineHost.RunSeconds(1f);
        Assert.InRange(Vector3.Distance(bullet.trans.position, to.position), 69f, 71f);
        EngineHost.RunSeconds(2.1f);
        // After 3.1 seconds the bullet is inactive and its target cleared.
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Null(bullet.target);
        // Reset brings it back at the origin, the position of "From".
        bullet.reset(from, to);
        Assert.True(bullet.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, bullet.trans.position);
    }

    [Fact]
    public void ThePetFliesWithThePlayersCarAndItsSkillGoesBackToFlying()
    {
        Race(Game.GameMode.Level, 0);
        Pet pet = PlayerCar.instance.pet;
        // The pet is parented to the car's transform, so it moves with the car.
        Assert.Equal(PlayerCar.instance.trans, pet.trans.parent);
        Animation anim = pet.trans.Find("Body").GetComponent<Animation>();
        Assert.True(anim.IsPlaying("Fly"));
        // The skill animation is playing one second in, and flying plays again by 1.6 seconds.
        pet.doSkill();
        EngineHost.RunSeconds(1f);
        Assert.True(anim.IsPlaying("Skill"));
        EngineHost.RunSeconds(0.6f);
        Assert.True(anim.IsPlaying("Fly"));
    }
}
