using UnityEngine;
using Xunit;

public class WeaponTests : Play
{
    [Fact]
    public void HitscanGunKillsWhatIsInFrontScoresAndDrawsTheTrail()
    {
        EnemyManager enemy = null;
        Load(() => enemy = Dummy(new Vector3(0, 1, 6)));
        Run(1, KeyCode.Mouse0);
        var line = Find<LineRendererShot>().Get<LineRenderer>("line");
        Run(1, KeyCode.Mouse0);
        Assert.Equal(30, enemy.GetHp());
        Near(new Vector3(.3f, 1.51f, .8f), line.positions[0]);
        Near(new Vector3(0, 1.81f, 5.5f), line.positions[1]);
        Run(1f, KeyCode.Mouse0);
        Assert.True(enemy.killed);
        Assert.Equal(40, player.currentScore);
        Assert.Contains("Kill", Shown("scoreText"));
    }

    [Fact]
    public void ShotgunPelletsDamageTheEnemyTheyReachAndAreGone()
    {
        EnemyManager enemy = null;
        Load(() => enemy = Dummy(new Vector3(0, 1, 6)));
        Run(1, KeyCode.E);
        Run(1, KeyCode.Mouse0);
        Run(10);
        Assert.Equal(-10, enemy.GetHp());
        Assert.Null(Find<ShotgunShot>());
    }

    [Fact]
    public void WeakSpotScoresAndHurtsTheEnemyAndItsPartUntilThePartBreaksOff()
    {
        GameObject striker = null;
        Load(() => striker = Level.Striker(new Vector3(0, .06f, 6)));
        var head = striker.GetComponentsInChildren<BodyPartManager>()[0];
        Run(1, KeyCode.Mouse0);
        Assert.Equal(10, striker.GetComponent<EnemyManager>().GetHp());
        Assert.Equal(10, head.hp);
        Assert.Equal(100, player.currentScore);
        Assert.Contains("+Headshot", Shown("scoreText"));
        Run(.5f, KeyCode.Mouse0);
        Assert.True(head == null);
    }
}
