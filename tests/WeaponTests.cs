/*
 * Fires the player's weapons at dummies, strikers, coins and walls and checks damage, score text,
 * trails and cleanup. E selects the shotgun, player.guns[1], and the core and pellet tests rely on
 * this. The nailgun tests read player.guns[0]. Destroyed objects are checked with == null or an
 * implicit bool, because Unity's overloaded equality reports destroyed objects as null while the
 * plain reference stays set.
 */
using System.Linq;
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
        // Two hits leave the dummy at 30 health, and a third kills it.
        Assert.Equal(30, enemy.GetHp());
        // The trail starts at the muzzle, offset from the camera, and ends at the point where the
        // ray meets the dummy.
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
        // Pellets that reach the dummy take it to -10, and none remain after ten seconds.
        Assert.Equal(-10, enemy.GetHp());
        Assert.Null(Find<ShotgunShot>());
    }

    [Fact]
    public void ShotCoinPassesTheHitThroughTheNextCoinToAWeakSpot()
    {
        GameObject striker = null;
        Load(() =>
        {
            striker = Level.Striker(new Vector3(3, .06f, 3));
            Object.Instantiate(Level.Coin(), new Vector3(-2, 2.5f, 2), Quaternion.identity);
        });
        // R, a two second wait, then a click. The hit bounces off one coin into the next and ends
        // on the striker's weak spot.
        Run(1, KeyCode.R);
        Run(2);
        Run(1, KeyCode.Mouse0);
        // The implicit bool filter counts only coins that are not yet destroyed.
        Assert.Empty(Object.FindObjectsOfType<Coin>().Where(c => c));
        Assert.Equal(10, striker.GetComponent<EnemyManager>().GetHp());
        // The bounce and the headshot together score 150, and the trail holds one point per leg of
        // the path.
        Assert.Equal(150, player.currentScore);
        Assert.Equal(" +Bounce\n +Headshot\n", Shown("scoreText"));
        Assert.Equal(4, Find<LineRendererShot>().pos.Count);
    }

    [Fact]
    public void CoinBehindAWallIsPassedOverAndACoinSpinsFallsSlowlyAndIsGoneOnceItLands()
    {
        GameObject striker = null;
        Load(() =>
        {
            striker = Level.Striker(new Vector3(3, .06f, 3));
            Object.Instantiate(Level.Coin(), new Vector3(-3, 2, 2), Quaternion.identity);
            Wall("Wall", new Vector3(-1.5f, 2, 1), new Vector3(.2f, 4, 4));
            Wall("Shelf", new Vector3(-3, 6, 9), Vector3.one * 2);
        });
        Run(1, KeyCode.R);
        Run(2);
        Run(1, KeyCode.Mouse0);
        Coin behind = Find<Coin>();
        // The coin behind the wall is passed over, so the trail has three points and only the
        // headshot scores.
        Assert.Equal(3, Find<LineRendererShot>().pos.Count);
        Assert.Equal(10, striker.GetComponent<EnemyManager>().GetHp());
        Assert.Equal(" +Headshot\n", Shown("scoreText"));
        // The skipped coin keeps spinning, shown by its x rotation of 72.
        Assert.Equal(72, behind.transform.rotation.eulerAngles.x, 1);
        Run(45);
        Assert.Equal(3 - .098f, behind.Get<Rigidbody>("rigidbody").velocity.y, .01f);
        Run(.2f);
        // The landing sound plays just before the coin is destroyed.
        Assert.True(behind.Get<AudioSource>("source").isPlaying);
        Run(.2f);
        Assert.True(behind == null);
    }

    [Fact]
    public void ChargedCoreExplodesOnTheEnemyHurtingItOnceAndScoring()
    {
        GameObject striker = null;
        Load(() => striker = Level.Striker(new Vector3(0, .06f, 5)));
        Run(1, KeyCode.E);
        Run(1, KeyCode.Mouse1);
        var shotgun = player.guns[1];
        var source = shotgun.GetComponent<ShootCore>().Get<AudioSource>("gunSource");
        // Holding the right button plays the charge sound and disables normal firing until the
        // core is gone.
        Assert.True(source.isPlaying && !shotgun.GetComponent<Gun>().enabled);
        Run(1.2f, KeyCode.Mouse1);
        Assert.True(source.isPlaying && source.loop);
        // After 1.2 seconds of holding, the charge reads .932, to three decimals.
        Assert.Equal(.932f, shotgun.GetComponent<ShootCore>().Get<float>("charge"), 3);
        Run(3);
        // The explosion hurts the striker once, taking it to -10, and scores 40 with CoreEject.
        Assert.Equal(-10, striker.GetComponent<EnemyManager>().GetHp());
        Assert.Equal(40, player.currentScore);
        Assert.Contains("CoreEject", Shown("scoreText"));
        Assert.True(Find<ShotgunCore>() == null && shotgun.GetComponent<Gun>().enabled);
    }

    [Fact]
    public void CoreThatTouchesRoomDoesNotExplode()
    {
        EnemyManager enemy = null;
        Load(() =>
        {
            // The wall uses layer 8. A core that touches it stays in the scene and leaves the
            // dummy untouched at 50.
            Wall("RoomWall", new Vector3(0, 1, 4), new Vector3(4, 4, .5f), 8);
            enemy = Dummy(new Vector3(0, 1, 6));
        });
        Run(1, KeyCode.E);
        Run(30, KeyCode.Mouse1);
        Run(5);
        Assert.NotNull(Find<ShotgunCore>());
        Assert.Equal(50, enemy.GetHp());
    }

    [Fact]
    public void OverheatBurstFiresFiftySevenNailsThatStickToTheEnemy()
    {
        Gun gun = null;
        EnemyManager enemy = null;
        Load(() => { gun = Nailgun(); enemy = Dummy(new Vector3(0, 1, 5)).Set("hp", 100f); });
        gun = player.guns[0].GetComponent<Gun>();
        Run(1, KeyCode.Mouse1);
        Run(10);
        // Normal firing stays off while the burst is running.
        Assert.False(gun.enabled);
        Run(60);
        Nail[] nails = Object.FindObjectsOfType<Nail>(), stuck = nails.Where(n => n.transform.parent == enemy.transform).ToArray();
        Assert.Equal(57, nails.Length);
        // Nails that stick are parented to the enemy and lose their Rigidbody.
        Assert.True(stuck.Length > 30 && stuck.All(n => n.GetComponent<Rigidbody>() == null));
        // Each stuck nail costs one health. For example, 40 stuck nails leave 100 - 40 = 60.
        Assert.Equal(100 - stuck.Length, enemy.GetHp(), 3);
        Assert.True(gun.enabled);
    }

    [Fact]
    public void BurstIsRefusedUnderFiftyChargeWhichRegrowsTwentyFiveASecond()
    {
        Load(() => Nailgun());
        var burst = player.guns[0].GetComponent<OverHeatBurst>().Set("chargeLevel", 40f);
        // A charge of 40 is under the 50 the burst needs, so no nail appears.
        Run(1, KeyCode.Mouse1);
        Run(1);
        Assert.Null(Find<Nail>());
        Run(.4f);
        // After the extra 0.4 seconds of regrowth, the same input does fire nails.
        Run(1, KeyCode.Mouse1);
        Run(1);
        Assert.NotNull(Find<Nail>());
    }

    [Fact]
    public void MagnetGoesWhereTheCameraLooksButNotOnAPlankAndPullsNails()
    {
        Load(() =>
        {
            Nailgun(true);
            Wall("Plank", new Vector3(0, 1, 8), new Vector3(4, 4, 1));
            Wall("Wall", new Vector3(8, 1, 0), new Vector3(1, 4, 30));
        });
        Run(1, KeyCode.Mouse1);
        // Facing the plank, no magnet is placed.
        Assert.Null(Find<Magnet>());
        Host.Step(.02f, 45, 0);
        Run(1, KeyCode.Mouse1);
        // Turned 45 to the side, the magnet lands on the wall's near face. The wall is centred at
        // x 8 with depth 1, so the face is at 7.5.
        Near(new Vector3(7.5f, 1.81f, 0), Find<Magnet>().transform.position, .05f);
        Host.Step(.02f, -45, 0);
        Run(1, KeyCode.Mouse0);
        Run(3);
        Nail nail = Find<Nail>();
        Assert.Equal(11, nail.gameObject.layer);
        // Nails shot after turning back move to layer 11 and are pulled toward the magnet along
        // +x.
        Assert.True(nail.GetComponent<Rigidbody>().velocity.x > 1);
        Run(10f);
        Assert.Null(Find<Magnet>());
    }
}
