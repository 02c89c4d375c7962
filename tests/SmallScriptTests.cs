/*
 * Tests small gameplay scripts one at a time. Each test builds its objects inside Load, advances
 * the scene with Run or Host.Step (optionally holding a key), then asserts on the state that
 * results.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class SmallScriptTests : Play
{
    [Fact]
    public void FTogglesTheFlashLight()
    {
        Load(() => Make<FlashLight>("Torch", "flashLight", Level.Obj("Light")));
        GameObject light = Find<FlashLight>().flashLight;
        Run(1, KeyCode.F);
        Assert.False(light.activeSelf);
        // An idle second keeps the two F presses apart, so the second one counts as a new press
        // and turns the light back on.
        Run(1);
        Run(1, KeyCode.F);
        Assert.True(light.activeSelf);
    }

    [Fact]
    public void MainCameraFollowsTheTargetsX()
    {
        Transform target = null;
        Load(() =>
        {
            // The MainCamera tag is what makes this camera Camera.main, which every assertion
            // below reads.
            Make<Camera>("Side Camera").tag = "MainCamera";
            Make<FollowCamera>("Follow", "target", target = Level.Obj("Target", null, new Vector3(3, 0, 0)).transform);
        });
        // The camera already sits at the target's x of 3 straight after Load, before any Run.
        Assert.Equal(3, UnityEngine.Camera.main.transform.position.x);
        target.position = new Vector3(-4, 2, 0);
        Run(1);
        // Only x is followed: the target moves to (-4, 2, 0) but the camera ends at (-4, 0, 0).
        // Comparing formatted strings ignores tiny float differences.
        Assert.Equal(new Vector3(-4, 0, 0).ToString(), UnityEngine.Camera.main.transform.position.ToString());
    }

    [Fact]
    public void MouseLookTurnsTheBodyAndTiltsWithinNinetyDegrees()
    {
        Transform body = null;
        MouseLook look = null;
        Load(() => look = Level.Add<MouseLook>(Level.Obj("Head", body = Level.Obj("Body").transform), "playerBody", body));
        // One step with horizontal input 5 turns the body itself, not the head, by 10 degrees of
        // yaw.
        Host.Step(.02f, 5, 0);
        Assert.Equal(10, body.rotation.eulerAngles.y, 2);
        Host.Step(.02f, 0, 100);
        // eulerAngles wraps into 0 to 360, so 270 is a tilt of -90. A vertical input of 100 is
        // held at the ninety degree limit instead of overshooting.
        Assert.Equal(270, look.transform.localRotation.eulerAngles.x, 1);
    }

    [Fact]
    public void TargetIsRemovedAtZeroHealth()
    {
        Load(() => Make<Target>("Target"));
        // The two hits total 50, and the target is checked as gone only after both have landed.
        Find<Target>().takeDamage(20);
        Run(1);
        Find<Target>().takeDamage(30);
        Run(1);
        Assert.Null(Find<Target>());
    }

    [Fact]
    public void SetTargetWalksTheAgentToTheTargetAndSetsMoving()
    {
        NavMeshAgent agent = null;
        Load(() =>
        {
            Level.Add<Animator>((agent = Make<NavMeshAgent>("Walker")).gameObject);
            Level.Add<setTarget>(agent.gameObject, "target", Level.Obj("Goal", null, new Vector3(0, 0, 20)));
        });
        Run(1f);
        Assert.Equal(3.57f, agent.transform.position.z, 2);
        // The Animator's "moving" parameter reads 1 once the agent has a destination.
        Assert.Equal(1, agent.GetComponent<Animator>().parameters["moving"]);
    }

    [Fact]
    public void UpdateScoreShowsThePlayersScore()
    {
        Load(() =>
        {
            var text = Level.Add<Text>(Level.Obj("Score", PlayerPrefab.transform));
            Level.Add<UpdateScore>(text.gameObject, "playerMovement", PlayerPrefab.GetComponent<PlayerManager>(), "text", text);
        });
        // The text already shows the starting score before any Run.
        Assert.Equal("Score: 0", Find<UpdateScore>().text.text);
        player.AddScore(Texts("Kill\n"), 40);
        Run(1);
        Assert.Equal("Score: 40", Find<UpdateScore>().text.text);
    }

    [Fact]
    public void EffectsGoAfterTheirDelayOrOnImpactAndTheLevelCountsItsEnemies()
    {
        Load(() =>
        {
            Make<SelfDestruct>("Spark", "destroyDelay", .5f);
            var rock = Wall("Rock", new Vector3(3, 2, 3), Vector3.one);
            Level.Add<Rigidbody>(rock);
            Level.Add<DestructOnImpact>(rock);
        });
        // Only a spark and a rock are added here, yet the count is 2.
        Assert.Equal(2, Find<LevelInfoStockage>().enemyAmount);
        Run(1, KeyCode.Mouse0);
        var line = Find<LineRendererShot>().Get<LineRenderer>("line");
        Run(.4f);
        // The shot's trail is still drawn 0.4 seconds later, at width .06.
        Assert.Equal(.06f, line.startWidth, 2);
        Assert.NotNull(Find<SelfDestruct>());
        Assert.NotNull(Find<DestructOnImpact>());
        // At 0.6 seconds the spark's .5 second delay has passed, and the falling rock has hit
        // something, so both are gone.
        Run(.2f);
        Assert.Null(Find<SelfDestruct>());
        Assert.Null(Find<DestructOnImpact>());
        // The trail outlives both effects but is gone half a second later.
        Run(.5f);
        Assert.Null(Find<LineRendererShot>());
    }
}
