/*
 * Each test builds a bare level with Game.Level, copies enemy prefabs into it with Game.Place at
 * offsets from the player, then advances whole frames and checks velocities, gray hearts, named
 * particle effects and whether objects are gone. Time.deltaTime is fixed at 0.02, so 50 frames
 * make one second. An object that compares equal to null has been destroyed, as Unity objects do
 * after Destroy.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests
{
    [Fact]
    public void ACandleChasesThenLungesAndItsTouchCostsAHeart()
    {
        var player = Game.Level();
        var candle = Game.Place<Candle>(Game.At(player) + new Vector2(4, 0));
        Game.Run(30);
        // After 30 frames (0.6 s) the candle, placed 4 to the right, must have closed at least 0.2
        // of that gap.
        Assert.True(Game.At(candle).x < Game.At(player).x + 3.8f);
        // A y rotation of 180 is the turned facing, the same one the player gets when moving left.
        Assert.Equal(180, candle.transform.eulerAngles.y);
        // Runs at most 150 more frames (3 s) and stops at the first gray heart, so exactly one hit
        // is counted.
        for (int frame = 0; frame < 150 && Game.GrayHearts() == 0; frame++)
            Game.Run(1);
        Assert.Equal(1, Game.GrayHearts());
    }

    [Fact]
    public void ALitCandleNeitherChasesNorHurtsButLightsWhatItIsKnockedInto()
    {
        var player = Game.Level();
        var burning = Game.Place<Candle>(Game.At(player) + new Vector2(2, 0));
        var other = Game.Place<Breakable>(Game.At(player) + new Vector2(4, 0));
        burning.ChainLit();
        Game.Run(20);
        // The lit candle stays still, to three decimals, though the player is only 2 away.
        Assert.Equal(0, Game.Body(burning).velocity.magnitude, 3);
        burning.OnTouch();
        Game.Run(1);
        Assert.Equal(0, Game.GrayHearts());
        // Knocked at 10 units a second toward the breakable 2 further right, the candle must have
        // lit it within 20 frames.
        Game.Body(burning).velocity = new Vector2(10, 0);
        Game.Run(20);
        Assert.True(Game.Effect("SmallFire", other));
        Game.Run(60);
        Assert.True(other == null);
        Assert.True(burning == null);
    }

    [Fact]
    public void DynamiteNearThePlayerBlowsUpHurtingLightingAndPushing()
    {
        var player = Game.Level();
        var at = Game.At(player);
        var dynamite = Game.Place<Dynamite>(at + new Vector2(1.5f, 0));
        var near = Game.Place<Candle>(at + new Vector2(1.5f, 2.5f));
        var far = Game.Place<Candle>(at + new Vector2(1.5f, -4.5f));
        // Zero distances keep both candles from chasing or attacking, so any motion they have
        // comes from the blast.
        near.followDistance = far.followDistance = near.attackRange = far.attackRange = 0;
        Game.RunUntilGone(dynamite, 100);
        Assert.True(dynamite == null);
        Assert.Equal(1, Game.GrayHearts());
        Assert.True(Game.Body(player).velocity.x < 0);
        // The candle 4.5 below is pushed downward, away from the blast, but not lit: it still
        // exists after 60 frames while the near one burns away.
        Assert.True(Game.Body(far).velocity.y < 0);
        Game.Run(60);
        Assert.True(near == null);
        Assert.True(far != null);
    }

    [Fact]
    public void AMinerWithinAttackDistanceShootsOnThePlayersSide()
    {
        var player = Game.Level();
        var miner = Game.Place<Miner>(Game.At(player) + new Vector2(3, 0));
        Game.Run(40);
        var bullet = Object.FindObjectOfType<Bullet>();
        // With the player 3 to the left, the bullet appears offset to the miner's left and turned
        // to 270.
        Assert.Equal(Game.At(miner) - new Vector2(miner.offset, 0), Game.At(bullet));
        Assert.Equal(270, bullet.transform.eulerAngles.z);
    }

    [Fact]
    public void AMinerShootsFromTheSideFacingThePlayerWithThatSidesRotation()
    {
        var player = Game.Level();
        var miner = Game.Place<Miner>(Game.At(player));
        miner.followDistance = 0;
        Game.Run(1);
        // Each pair is the direction from miner to player and the bullet rotation for it; the
        // miner is moved 3 against that direction, and the newest bullet is taken as the last one
        // found.
        foreach (var (side, rotation) in new[] { (new Vector2(0, 1), 180f), (new Vector2(1, 0), 90f), (new Vector2(0, -1), 0f) })
        {
            miner.transform.position = player.transform.position - (Vector3)(side * 3);
            miner.AttackAnimator();
            var shot = Object.FindObjectsOfType<Bullet>().Last();
            Assert.Equal(Game.At(miner) + side * miner.offset, Game.At(shot));
            Assert.Equal(rotation, shot.transform.eulerAngles.z);
        }
    }

    [Fact]
    public void ABulletPushesThePlayerAwayOnceAndIsGoneASecondAfterAnimatorDie()
    {
        var player = Game.Level();
        var bullet = Game.Place<Bullet>(Game.At(player) + new Vector2(0.5f, 0));
        // The bullet, 0.5 to the right, pushes the player left within one frame and turns off its
        // own collider, so it pushes once.
        Game.Run(1);
        Assert.True(Game.Body(player).velocity.x < 0);
        Assert.False(bullet.GetComponent<Collider2D>().enabled);
        // The bullet outlives 71 frames (1.42 s) and is gone by frame 77 (1.54 s).
        Game.Run(70);
        Assert.True(bullet != null);
        Game.Run(6);
        Assert.True(bullet == null);
    }

    [Fact]
    public void ABreakableDashedPuffsAndIsGoneWhileALitOneBurnsASecondFirst()
    {
        var player = Game.Level();
        Player.hasTorch = false;
        var dashed = Game.Place<Breakable>(Game.At(player) + new Vector2(2, 0));
        Game.Dash(KeyCode.D);
        Game.Run(10);
        Assert.True(dashed == null);
        Assert.Contains(Object.FindObjectsOfType<ParticleController>(), p => p.gameObject.name == "DustPuff");
        // Placed 3 above, off the dash line; lit directly, it still carries a SmallFire at 45
        // frames (0.9 s) and is gone by 55 (1.1 s).
        var lit = Game.Place<Breakable>(Game.At(player) + new Vector2(0, 3));
        lit.OnLit();
        Game.Run(45);
        Assert.True(Game.Effect("SmallFire", lit));
        Game.Run(10);
        Assert.True(lit == null);
    }

    [Fact]
    public void AMinerLitByADashDiesAndTheTorchIsPickedUpWhereItDied()
    {
        var player = Game.Level();
        var miner = Game.Place<Miner>(Game.At(player) + new Vector2(2.5f, 0));
        miner.followDistance = miner.attackDistance = 0;
        Game.Dash(KeyCode.D);
        Game.Run(10);
        Assert.False(Player.hasTorch);
        // The miner's last position is where the dropped torch must lie, within 0.5.
        var died = Game.RunUntilGone(miner, 60);
        Assert.True(miner == null);
        Assert.Contains(Object.FindObjectsOfType<ParticleController>(), p => p.gameObject.name == "MinerDeath");
        var torch = Object.FindObjectOfType<Torch>();
        Assert.True(Vector2.Distance(Game.At(torch), died) < 0.5f);
        player.transform.position = torch.transform.position;
        Game.Run(1);
        Assert.True(Player.hasTorch);
    }
}
