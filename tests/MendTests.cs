using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MendTests
{
    [Fact]
    public void AMinerLitByADashDiesAndTheTorchIsPickedUpWhereItDied()
    {
        var player = Game.Level();
        var miner = Game.Place<Miner>(Game.At(player) + new Vector2(2.5f, 0));
        miner.followDistance = miner.attackDistance = 0;
        Game.Dash(KeyCode.D);
        Game.Run(10);
        Assert.False(Player.hasTorch);
        var died = Game.RunUntilGone(miner, 60);
        Assert.True(miner == null);
        Assert.Contains(Object.FindObjectsOfType<ParticleController>(), p => p.gameObject.name == "MinerDeath");
        var torch = Object.FindObjectOfType<Torch>();
        Assert.True(Vector2.Distance(Game.At(torch), died) < 0.5f);
        player.transform.position = torch.transform.position;
        Game.Run(1);
        Assert.True(Player.hasTorch);
    }

    [Fact]
    public void AnEnemyThatComesWithinDashExtraRangeLateInADashIsHitAtTheEighthStep()
    {
        var player = Game.Level();
        var breakable = Game.Place<Breakable>(Game.At(player) + new Vector2(2, 1.3f));
        Game.Dash(KeyCode.D);
        Game.Run(4);
        Assert.False(Game.Playing("Fire"));
        Game.Run(4);
        Assert.True(Game.Playing("Fire"));
        Game.Run(60);
        Assert.True(breakable == null);
    }
}
