/*
 * Tests the scene flow, the score, the sounds and the particle effects through the objects the
 * game keeps across scenes. Scene 0 holds the main menu and 2 is a level. Scene 3 follows that
 * level's exit and holds the MidLevel object, 4 comes after it, and 7 holds the win scene.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class FlowTests
{
    static int Scene() => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void TheScenesLeadFromTheMenuThroughTheLevelsToTheEndWithOneScorekeeper()
    {
        Game.Load(0);
        // Taken once at the menu; the same instance must still be the only Scorekeeper after the
        // win scene restarts the game.
        var keeper = Scorekeeper.scorekeeper;
        Object.FindObjectOfType<MainMenu>().NewGame();
        Game.Run(12);
        Assert.Equal(2, Scene());
        // Putting the player on the exit must lead to scene 3 within 12 frames and leave 3 in
        // lastLevel.
        Object.FindObjectOfType<Player>().transform.position = Object.FindObjectOfType<Exit>().transform.position;
        Game.Run(12);
        Assert.Equal(3, Scene());
        Assert.Equal(3, keeper.lastLevel);
        Object.FindObjectOfType<MidLevel>().NextLevel();
        Game.Run(1);
        Assert.Equal(4, Scene());
        Game.Load(7);
        Object.FindObjectOfType<WinScene>().Restart();
        Game.Run(12);
        Assert.Equal(0, Scene());
        Assert.Equal(7, keeper.lastLevel);
        Assert.Same(keeper, Object.FindObjectsOfType<Scorekeeper>().Single());
        Game.Load(7);
        Object.FindObjectOfType<WinScene>().Quit();
        // After Quit the next frame reports false, ending the frame loop.
        Assert.False(Engine.Frame());
    }

    [Fact]
    public void TheScoreCountsChainsKillsAndTimeLeftUnder15000()
    {
        Game.Load(0);
        var keeper = Scorekeeper.scorekeeper;
        (keeper.enemiesChained, keeper.enemiesKilled, keeper.timeUsed, keeper.currentScore) = (2, 5, 14000, 9);
        // The only change between the two scores is time 14000 against 16000, so 1000 of the first
        // score comes from time under 15000.
        Assert.Equal(1011, keeper.CalculateScore());
        keeper.timeUsed = 16000;
        Assert.Equal(11, keeper.CalculateScore());
        keeper.Clear();
        Assert.Equal(0, keeper.currentScore);
        (keeper.enemiesChained, keeper.enemiesKilled, keeper.timeUsed) = (0, 0, 0);
    }

    [Fact]
    public void ASoundPlaysOnceAtATimeUntilStoppedAndAnUnknownOneIsLogged()
    {
        Game.Level();
        var sounds = SoundController.soundController;
        // Output captures the console; two calls in a row must print the Explosion line once.
        var played = Game.Output(() => { sounds.PlaySound("Explosion"); sounds.PlaySound("Explosion"); });
        Assert.Single(Regex.Matches(played, "♪ Explosion"));
        Assert.True(Game.Playing("Explosion"));
        sounds.StopSound("Explosion");
        Assert.False(Game.Playing("Explosion"));
        // An unknown name is logged both when it is played and when it is stopped.
        Assert.Contains("Sound not found : Boom", Game.Output(() => sounds.PlaySound("Boom")));
        Assert.Contains("Sound not found : Boom", Game.Output(() => sounds.StopSound("Boom")));
    }

    [Fact]
    public void AnEffectFollowsItsTargetAndFadesForFiveSecondsOnceItIsGone()
    {
        var player = Game.Level();
        var target = Game.Place<Breakable>(Game.At(player) + new Vector2(3, 0));
        ParticleCreator.creator.SmallFire(target.transform);
        Game.Run(1);
        var effect = Object.FindObjectsOfType<ParticleController>().Single();
        // After the target moves one unit right, the effect must stand on it again within a frame.
        target.transform.position += new Vector3(1, 0, 0);
        Game.Run(1);
        Assert.Equal(Game.At(target), Game.At(effect));
        Object.Destroy(target.gameObject);
        Game.Run(2);
        // Two frames after the target is destroyed the effect emits nothing, yet it outlasts 242
        // frames (4.84 s) and is gone by 257 (5.14 s).
        Assert.Equal(0, effect.GetComponent<ParticleSystem>().emission.rateOverTime);
        Game.Run(240);
        Assert.True(effect != null);
        Game.Run(15);
        Assert.True(effect == null);
    }

    [Fact]
    public void TheFireDirectorPushesFromThePlayerTowardTheExit()
    {
        var player = Game.Level();
        var director = Object.FindObjectOfType<FireDirector>();
        // The expected force is the unit vector from player to exit times the director's strength,
        // compared to three decimals.
        var toExit = ((Vector2)(Object.FindObjectOfType<Exit>().transform.position - player.transform.position)).normalized * director.strength;
        var force = director.pSystem.forceOverLifetime;
        Assert.Equal(toExit.x, force.x, 3);
        Assert.Equal(toExit.y, force.y, 3);
    }
}
