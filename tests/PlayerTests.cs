/*
 * Tests the player through held keys: movement and facing, dashing and its wait, the torch and how
 * it passes to lit enemies, hits and the hearts, and the cameras. Game.Run holds the given keys
 * for its frames and releases them afterwards. Frames last 0.02 s, and the pixel grid is every
 * 1/16 of a unit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerTests
{
    [Fact]
    public void AHeldKeyMovesAndTurnsThePlayerOnThePixelGridAndLettingGoStopsIt()
    {
        var player = Game.Level();
        var body = Game.Body(player);
        // Nudged 0.03 off the 1/16 grid, so the later check shows that movement puts the player
        // back on it.
        player.transform.position += new Vector3(0.03f, 0, 0);
        var start = Game.At(player);
        // Ten frames of D reach maxSpeed, cover more than 0.5 and give facing 0; ten of A give
        // −maxSpeed and facing 180.
        Game.Run(10, KeyCode.D);
        Assert.Equal(player.maxSpeed, body.velocity.x, 3);
        Assert.True(Game.At(player).x > start.x + 0.5f);
        Assert.Equal(0, player.transform.eulerAngles.y);
        Assert.True(Game.OnPixelGrid(Game.At(player)));
        Game.Run(10, KeyCode.A);
        Assert.Equal(-player.maxSpeed, body.velocity.x, 3);
        Assert.Equal(180, player.transform.eulerAngles.y);
        // Thirty frames (0.6 s) with no key bring the player to a stop.
        Game.Run(30);
        Assert.True(body.velocity.magnitude < 0.01f);
    }

    [Fact]
    public void SpaceDashesAlongTheLastDirectionAndNotAgainBeforeTheDashIsRegained()
    {
        var player = Game.Level();
        // W for one frame, then Space for one frame, so the dash goes straight up at more than
        // twice maxSpeed.
        Game.Dash(KeyCode.W);
        Game.Run(1);
        Assert.True(player.inDash);
        Assert.True(Game.Body(player).velocity.y > player.maxSpeed * 2);
        Assert.Equal(0, Game.Body(player).velocity.x, 3);
        Assert.True(Game.Playing("Dash"));
        Game.Run(15);
        // Space pressed 17 frames (0.34 s) after the first press starts no dash; pressed 39 frames
        // (0.78 s) after it, a dash starts.
        Game.Run(1, KeyCode.Space);
        Game.Run(1);
        Assert.False(player.inDash);
        Game.Run(20);
        Game.Run(1, KeyCode.Space);
        Game.Run(1);
        Assert.True(player.inDash);
    }

    [Fact]
    public void ADashWithTheTorchLightsACandleThatKeepsTheTorchUntilThePlayerWalksToIt()
    {
        var player = Game.Level();
        var candle = Game.Place<Candle>(Game.At(player) + new Vector2(2.5f, 0));
        candle.followDistance = candle.attackRange = 0;
        Game.Dash(KeyCode.D);
        // Within 8 frames the torch leaves the player, the Fire sound plays and the candle carries
        // a CandleDeath effect.
        Game.Run(8);
        Assert.False(Player.hasTorch);
        Assert.True(Game.Playing("Fire"));
        Assert.True(Game.Effect("CandleDeath", candle));
        var burned = Game.RunUntilGone(candle, 60);
        Assert.True(candle == null);
        var torch = Object.FindObjectOfType<Torch>();
        var lying = Game.At(torch);
        // The torch lies within 0.5 of where the candle last stood and stays there, not held, for
        // 10 more frames.
        Assert.True(Vector2.Distance(lying, burned) < 0.5f);
        Game.Run(10);
        Assert.Equal(lying, Game.At(torch));
        Assert.False(Player.hasTorch);
        // Half a unit from the torch is close enough to take it back in one frame.
        player.transform.position = torch.transform.position + new Vector3(0.5f, 0, 0);
        Game.Run(1);
        Assert.True(Player.hasTorch);
    }

    [Fact]
    public void WithoutTheTorchADashOnlyPushes()
    {
        var player = Game.Level();
        var candle = Game.Place<Candle>(Game.At(player) + new Vector2(2.5f, 0));
        candle.followDistance = candle.attackRange = 0;
        Player.hasTorch = false;
        Game.Dash(KeyCode.D);
        Game.Run(8);
        // Without the torch the candle is only pushed right: no Fire sound, and it survives 60
        // frames.
        Assert.True(Game.Body(candle).velocity.x > 0);
        Assert.False(Game.Playing("Fire"));
        Game.Run(60);
        Assert.True(candle != null);
    }

    [Fact]
    public void TheTorchIsHeldAheadOfThePlayerAndRecoilIsStrongerWithIt()
    {
        var player = Game.Level();
        // One frame of W turns the player up; after 30 frames the torch must sit holdDistance
        // above the player.
        Game.Run(1, KeyCode.W);
        Game.Run(30);
        var torch = Object.FindObjectOfType<Torch>();
        Assert.True(Vector2.Distance(Game.At(player) + new Vector2(0, torch.holdDistance), Game.At(torch)) < 0.01f);
        // Recoil must leave the vertical velocity at −recoilWithTorch while the torch is held and
        // at −recoilWithoutTorch without it.
        player.Recoil();
        Assert.Equal(-player.recoilWithTorch, Game.Body(player).velocity.y, 3);
        Player.hasTorch = false;
        player.Recoil();
        Assert.Equal(-player.recoilWithoutTorch, Game.Body(player).velocity.y, 3);
    }

    [Fact]
    public void HitsTurnHeartsGrayAndPushEnemiesAwayAndTheLastOrREndsTheRun()
    {
        var player = Game.Level();
        // Set to true so the test can see it turn false when the run ends.
        Scorekeeper.scorekeeper.alive = true;
        Assert.Equal(player.maxHp, Object.FindObjectOfType<HeartDisplay>().GetComponentsInChildren<Image>().Length);
        Assert.Equal(0, Game.GrayHearts());
        var candle = Game.Place<Candle>(Game.At(player) + new Vector2(2, 0));
        candle.followDistance = candle.attackRange = 0;
        // The first hit grays one heart and pushes the candle away to the right; a second hit one
        // frame later grays none.
        player.DamagePlayer();
        Game.Run(1);
        Assert.Equal(1, Game.GrayHearts());
        Assert.True(Game.Body(candle).velocity.x > 0);
        player.DamagePlayer();
        Game.Run(1);
        Assert.Equal(1, Game.GrayHearts());
        // Each later hit comes 56 frames (1.12 s) after the last and grays one more heart, up to
        // maxHp.
        for (int hit = 2; hit <= player.maxHp; hit++)
        {
            Game.Run(55);
            player.DamagePlayer();
            Game.Run(1);
            Assert.Equal(hit, Game.GrayHearts());
        }
        // Forty frames after the last heart the run is over and scene 7 is active; holding R for
        // one frame ends a fresh run the same way.
        Game.Run(40);
        Assert.False(Scorekeeper.scorekeeper.alive);
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);

        Game.Level();
        Scorekeeper.scorekeeper.alive = true;
        Game.Run(1, KeyCode.R);
        Game.Run(40);
        Assert.False(Scorekeeper.scorekeeper.alive);
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheMainCameraLooksAheadOnThePixelGridAndTheOtherTakesItsSize()
    {
        var player = Game.Level();
        var main = Camera.main;
        // Shifted 0.03 off the grid; one frame must put the camera back on it.
        main.transform.position += new Vector3(0.03f, 0.03f, 0);
        Game.Run(1);
        Assert.True(Game.OnPixelGrid(main.transform.position));
        Game.Run(40, KeyCode.D);
        // After 40 frames moving right the camera must lead the player by more than 0.3.
        Assert.True(main.transform.position.x > player.transform.position.x + 0.3f);
        main.orthographicSize = 8;
        Game.Run(1);
        // The other camera must take the new size within one frame.
        Assert.Equal(8, Object.FindObjectsOfType<Camera>().Single(c => c != main).orthographicSize);
    }

    [Fact]
    public void AnEnemyThatComesWithinDashExtraRangeLateInADashIsHitAtTheEighthStep()
    {
        var player = Game.Level();
        // Placed 2 to the right and 1.3 up, off the dash line: it must not be hit 4 frames after
        // the dash, must be hit by the eighth, and gone within 60 more.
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
