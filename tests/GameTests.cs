/*
 * Plays the game through Program.Command as a player would and checks scene names, positions,
 * angles, shown or hidden objects, texts, and the ball's velocity and score. Each test begins with
 * Program.Start, which loads scene 0 again and so clears the engine's objects and coroutines, and
 * most then open the hole through Hole. The helpers read state straight from Engine.objects by
 * object name, so they rely on the names Program gives its objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the engine is static, so the tests run one at a time.
public class GameTests
{
    /// <summary>
    /// Takes the first object with that name and throws when there is none.
    /// </summary>
    static Transform At(string name) => Engine.objects.First(o => o.name == name).transform;
    /// <summary>
    /// True only when every Behaviour on the object is enabled; an object with no Behaviour counts
    /// as shown.
    /// </summary>
    static bool Shown(string name) => At(name).gameObject.components.OfType<Behaviour>().All(b => b.enabled);
    static string Text(string name) => At(name).GetComponent<UnityEngine.UI.Text>().text;
    static string Scene => Engine.scenes[SceneManager.GetActiveScene().buildIndex].name;
    static GolfBall Ball => UnityEngine.Object.FindObjectOfType<GolfBall>();
    static Vector3 Velocity => Ball.GetComponent<Rigidbody>().velocity;

    static void Run(params string[] commands)
    {
        foreach (var c in commands) Assert.True(Program.Command(c), c);
    }

    // Starts the game and opens the hole, past its first second.
    static void Hole()
    {
        Program.Start();
        // 1.1 s runs 55 frames.
        Run("click Start", "wait 1.1");
    }

    // Asserts v is length units along the heading in degrees, height y.
    static void Along(float degrees, float length, float y, Vector3 v)
    {
        // The heading is taken from +z towards +x, the way Engine.Turn turns: 90 degrees and
        // length 3 give (3, y, 0).
        Assert.Equal(length * Math.Sin(degrees * Math.PI / 180), v.x, 2);
        Assert.Equal(y, v.y, 2);
        Assert.Equal(length * Math.Cos(degrees * Math.PI / 180), v.z, 2);
    }

    [Fact]
    public void StartOpensTheHoleWithItsScore()
    {
        Program.Start();
        Assert.Equal("StartMenu", Scene);
        Run("click Start");
        Assert.Equal("Scene-001", Scene);
        Assert.Equal("HOLE 1\n \nPAR 2\n \nSCORE: 0", Text("scoretext"));
    }

    [Fact]
    public void FirstSecondHidesArrowAndClubAndIgnoresASwing()
    {
        Program.Start();
        Run("click Start");
        Assert.False(Shown("aimarrow") || Shown("club"));
        Run("hold 0.5", "wait 0.5");
        Assert.Equal(0, Ball.score);
        Assert.True(Shown("aimarrow") && Shown("club"));
    }

    [Fact]
    public void AimTurnsTheBall()
    {
        Hole();
        Run("aim 10");
        // aim 10 runs ten frames and gives 7 degrees, 0.7 per frame; aim -30 then adds -21,
        // leaving -14.
        Assert.Equal(7, Ball.transform.eulerAngles.y, 3);
        Run("aim -30");
        Assert.Equal(-14, Ball.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void HoldSwingsBackAndReleaseHitsAlongTheAimWithAtMostFullForce()
    {
        Hole();
        Run("aim 50");
        // The mouse is set directly so the button stays down across the next two Run calls.
        Input.mouse = true;
        Run("wait 1");
        // The club swings back 30 degrees per second held; after three seconds it stays at -45.
        Assert.Equal(-30 * (Time.time - Ball.holdDownStartTime), At("club").eulerAngles.z, 3);
        Run("wait 2");
        Assert.Equal(-45, At("club").eulerAngles.z);
        Input.mouse = false;
        Run("wait 0.02");
        // 50 aim frames give a heading of 35 degrees, and the long hold gives the full speed of 8.
        Along(35, 8, 0, Velocity);
        Assert.EndsWith("SCORE: 1", Text("scoretext"));
        Assert.False(Shown("aimarrow") || Shown("club"));
    }

    [Fact]
    public void BallStopsFacingTheCameraAfterFourSeconds()
    {
        Hole();
        Run("key q 0.5", "hold 0.2");
        // A 0.2 s hold gives a speed of 0.8, against 8 for a long hold.
        Along(0, 0.8f, 0, Velocity);
        Run("wait 3.9");
        Assert.False(Shown("club"));
        Run("wait 0.2");
        Along(0, 0, 0, Velocity);
        Assert.Equal(35, Ball.transform.eulerAngles.y, 3);
        Assert.True(Shown("aimarrow") && Shown("club") && Ball.input);
    }

    [Fact]
    public void CameraFollowsTheBallAndTurnsAroundIt()
    {
        Hole();
        Run("key e 1");
        Assert.Equal(-70, At("camera").eulerAngles.y, 3);
        Along(110, 3, 1, At("camera").position);
        Run("key q 1", "hold 1", "wait 0.5");
        Assert.True(Ball.transform.position.z > 1.5);
        Along(180, 3, 1, At("camera").position - Ball.transform.position);
    }

    [Fact]
    public void CupShowsTheScoreThenTheNextScene()
    {
        Hole();
        Run("hold 1", "wait 1.5");
        Assert.Equal("Well done!\n \nYou finished the hole with 1 hits!", Text("finishtext"));
        Assert.True(Shown("finishimage") && !Shown("scoreimage") && !Shown("scoretext"));
        Run("wait 2");
        Assert.Equal("EndMenu", Scene);
    }

    [Fact]
    public void OutOfBoundsReplaysTheHole()
    {
        Hole();
        // 129 aim frames give 90.3 degrees, nearly along +x, towards the out-of-bounds box at x 5
        // to 7.
        Run("aim 129", "hold 1", "wait 1.5");
        Assert.Equal("OUT OF BOUNDS!\n \ntry again!", Text("finishtext"));
        Run("wait 2");
        Assert.Equal("Scene-001", Scene);
        Assert.Equal(0, Ball.score);
        Along(0, 0, 0, Ball.transform.position);
    }

    [Fact]
    public void FifthStrokeEndsTheGame()
    {
        Hole();
        // Each short stroke is followed by 4.1 s so the ball has stopped and takes input again;
        // four strokes stay below the maxScore of 5.
        for (int i = 0; i < 4; i++) Run("hold 0.02", "wait 4.1");
        Assert.Equal("", Text("finishtext"));
        Run("hold 0.02", "wait 0.02");
        Assert.StartsWith("GAME OVER!", Text("finishtext"));
        Run("wait 2.1");
        Assert.Equal("EndMenu", Scene);
    }

    [Fact]
    public void RRestartsTheHole()
    {
        Hole();
        Run("hold 0.02", "key r 0.02");
        Assert.Equal("Scene-001", Scene);
        Assert.Equal(0, Ball.score);
    }

    [Fact]
    public void EscapeShowsTheMenuAndFreezesTheBall()
    {
        Hole();
        // The hold while the menu is open adds no stroke, as the score shows next.
        Run("key escape 0.2", "hold 0.2", "key escape 0.2");
        Assert.Equal(0, Ball.score);
        Run("hold 1", "key escape 0.2");
        var stopped = Ball.transform.position;
        Run("wait 0.2");
        Assert.True(Shown("menucanvas"));
        Assert.Equal(stopped, Ball.transform.position);
        Run("key escape 0.2", "wait 0.2");
        Assert.False(Shown("menucanvas"));
        Assert.NotEqual(stopped, Ball.transform.position);
        Run("click Restart");
        Assert.Equal("StartMenu", Scene);
    }

    [Fact]
    public void PlayAgainOpensTheHole()
    {
        Program.Start();
        SceneManager.LoadScene("EndMenu");
        Run("wait 0.02", "click PlayAgain");
        Assert.Equal("Scene-001", Scene);
    }

    [Fact]
    public void BladeAndCubeSpin()
    {
        Hole();
        float blade = At("blade").eulerAngles.z, cube = At("cube").eulerAngles.y;
        Run("wait 1");
        // Per the asserts, the blade turns 70 degrees a second about z and the cube -150 about y.
        Assert.Equal(blade + 70, At("blade").eulerAngles.z, 2);
        Assert.Equal(cube - 150, At("cube").eulerAngles.y, 2);
    }
}
