/*
 * Checks the player's movement, dash, slide, slam, mouse look, damage and regrowth, gun switching,
 * punching and parrying, style rank, death and restart, and the save file. Speeds follow from
 * positions after known frame counts: walking covers 1.6 units in 10 frames, which is 8 units per
 * second. Host.Step with mouse deltas drives looking directly.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void WalksJumpsAndLandsOnTheFloorAndStopsAtAWall()
    {
        // The wall's near face is at z 4.5, and the player must stop at z 4.
        Load(() => Wall("Wall", new Vector3(0, 1, 5), new Vector3(4, 2, 1)));
        Vector3 start = player.transform.position;
        // 100 frames with no input; the height must not drift.
        Run(2f);
        Assert.Equal(start.y, player.transform.position.y, 3);
        Run(10, KeyCode.W);
        Assert.Equal(1.6f, player.transform.position.z - start.z, 2);
        // One Space frame starts the jump. After 20 frames the player is more than a unit up, and
        // 60 more frames bring it down with the landing clip loaded in the foot sound source.
        Run(1, KeyCode.Space);
        Run(20);
        Assert.True(player.transform.position.y > start.y + 1);
        Run(60);
        var feet = player.GetComponent<PlayerMovementController>();
        Assert.Same(feet.Get<AudioClip>("landingSound"), feet.Get<AudioSource>("footSounds").clip);
        // Two seconds of walking would cover 16 units, but the wall holds the player at z 4, on
        // the floor.
        Run(2f, KeyCode.W);
        Near(new Vector3(0, start.y, 4), player.transform.position, .001f);
    }

    [Fact]
    public void DashesAtFourTimesSpeedForHalfASecondForThirtyThreeStamina()
    {
        Load();
        Run(2, KeyCode.W);
        float z = player.transform.position.z;
        Run(1, KeyCode.W, KeyCode.LeftShift);
        Run(.5f, KeyCode.W);
        // 16.16 is half a second at 32 units per second, four times the walking 8, plus one frame
        // of walking (.16).
        Assert.Equal(16.16f, player.transform.position.z - z, 1);
        // A dash costs 33 of the 100 stamina, leaving 67, and the bar reads .67 a frame later.
        Assert.Equal(67, player.stamina);
        Run(1, KeyCode.W);
        Assert.Equal(.67f, Bar("staminaBar"), 2);
    }

    [Fact]
    public void DashIsRefusedUnderThirtyThreeStamina()
    {
        Load();
        player.stamina = 30;
        Run(2, KeyCode.W);
        float z = player.transform.position.z;
        // With 30 stamina, Shift is ignored and 10 frames cover the normal 1.6.
        Run(10, KeyCode.W, KeyCode.LeftShift);
        Assert.Equal(1.6f, player.transform.position.z - z, 2);
        Assert.Equal(30, player.stamina);
    }

    [Fact]
    public void SlidesWhileControlIsHeldAndStopsWhenReleased()
    {
        Load();
        Run(2, KeyCode.W);
        Run(1, KeyCode.W, KeyCode.LeftControl);
        float z = player.transform.position.z;
        // With no direction key held, the slide covers 2.5 to 3.2 units in 10 frames, more than
        // walking's 1.6.
        Run(10, KeyCode.LeftControl);
        Assert.InRange(player.transform.position.z - z, 2.5f, 3.2f);
        Assert.Equal(true, player.GetComponent<Animator>().parameters["IsSliding"]);
        // Once Control is released, the player stops within a frame and does not move over the
        // next 5.
        Run(1);
        z = player.transform.position.z;
        Run(5);
        Assert.Equal(z, player.transform.position.z, 3);
    }

    [Fact]
    public void SlamLandingWithControlHeldMakesAShockwave()
    {
        EnemyManager enemy = null;
        Rigidbody crate = null;
        Load(() =>
        {
            enemy = Dummy(new Vector3(2, 1, 1));
            crate = Level.Add<Rigidbody>(Wall("Crate", new Vector3(-2, .5f, 0), Vector3.one));
        });
        // One Space frame and 10 airborne frames, then Control is held until the landing sets off
        // the shockwave.
        Run(1, KeyCode.Space);
        Run(10);
        Run(10, KeyCode.LeftControl);
        Assert.Equal(48, enemy.GetHp());
        Assert.Equal(30, player.currentScore);
        Assert.Contains("Shockwave", Shown("scoreText"));
        // Stamina ends at 34, 66 below full.
        Assert.Equal(34, player.stamina);
        // The crate 2 units to the left is thrown left fast and ends past x -3, still resting at
        // height .5.
        Assert.True(crate.velocity.x < -10);
        Run(5);
        Assert.True(crate.transform.position.x < -3);
        Assert.Equal(.5f, crate.transform.position.y, 3);
    }

    [Fact]
    public void MouseTurnsTheBodyAndTiltsTheCameraWithinNinetyDegrees()
    {
        Load();
        PlayerPrefs.SetFloat("Mouse Sensi", 50);
        // Host.Step takes mouse x and y deltas; at sensitivity 50, an x delta of 5 turns the body
        // 5 degrees.
        Host.Step(.02f, 5, 0);
        Assert.Equal(5, player.transform.rotation.eulerAngles.y, 2);
        Host.Step(.02f, 0, 20);
        // A y delta of 20 tilts the camera to 340, that is, -20.
        Assert.Equal(340, Camera.localRotation.eulerAngles.x, 2);
        Host.Step(.02f, 0, 500);
        // 500 would pass the limit, so the pitch holds at 270 (-90); the -1000 below swings it to
        // the other limit, 90.
        Assert.Equal(270, Camera.localRotation.eulerAngles.x, 1);
        Host.Step(.02f, 0, -1000);
        Assert.Equal(90, Camera.localRotation.eulerAngles.x, 1);
    }

    [Fact]
    public void DamageShowsOnTheBarsBorderAndCameraStaminaRegrowsAndHealthIsCutAtHundred()
    {
        Load();
        // 30 damage from 100 leaves the bar at .7, shows the hurt border and shakes the camera off
        // its rest at (0, .81, 0).
        player.TakeDamage(30);
        Run(1);
        Assert.Equal(.7f, Bar("hpBar"), 3);
        Assert.True(player.Get<Image>("hurtBorderImage").color.a > .9f);
        Assert.True(Vector3.Distance(new Vector3(0, .81f, 0), Camera.localPosition) > 0);
        // After two seconds the border has faded and the camera is back at rest.
        Run(2f);
        Assert.True(player.Get<Image>("hurtBorderImage").color.a <= 0);
        Assert.Equal(0, Vector3.Distance(new Vector3(0, .81f, 0), Camera.localPosition));
        // Health above 100 is cut back within one frame.
        player.hp = 130;
        player.stamina = 40;
        Run(1);
        Assert.Equal(100, player.hp);
        // Stamina holds at 40 for the 141 frames after it is set, then regrows to between 50 and
        // 60 within .6 s and fills the bar within 1.5 s more.
        Run(2.8f);
        Assert.Equal(40, player.stamina);
        Run(.6f);
        Assert.InRange(player.stamina, 50, 60);
        Run(1.5f);
        Assert.Equal(1, Bar("staminaBar"));
    }

    [Fact]
    public void SwitchesGunsWithEAndAWrappingAtBothEnds()
    {
        Load();
        GameObject revolver = player.guns[0], shotgun = player.guns[1];
        Assert.True(revolver.activeSelf && !shotgun.activeSelf);
        // E moves to the next gun; with two guns a second E wraps back to the revolver, and A from
        // the first gun wraps to the last.
        Run(1, KeyCode.E);
        Assert.True(!revolver.activeSelf && shotgun.activeSelf);
        // A frame with no key between presses, so each press registers.
        Run(1);
        Run(1, KeyCode.E);
        Assert.True(revolver.activeSelf && !shotgun.activeSelf);
        Run(1);
        Run(1, KeyCode.A);
        Assert.True(!revolver.activeSelf && shotgun.activeSelf);
    }

    [Fact]
    public void PunchHurtsAnEnemyInReachAndScoresTheKill()
    {
        EnemyManager enemy = null;
        Load(() => enemy = Dummy(new Vector3(0, 1, 2)).Set("hp", 20f));
        // A punch deals 25: the 20 hp dummy ends at -5, scoring 60 with Melee and Critical lines.
        Run(1, KeyCode.F);
        Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch"));
        Run(1);
        Assert.Equal(-5, enemy.GetHp());
        Assert.Equal(60, player.currentScore);
        Assert.Equal("Melee\n +Critical\n", Shown("scoreText"));
        Run(1);
        // The punch's MeleeSendBack object is gone a frame later.
        Assert.Null(Find<MeleeSendBack>());
    }

    [Fact]
    public void PunchesComeAtMostEveryHalfSecond()
    {
        EnemyManager enemy = null;
        Load(() => enemy = Dummy(new Vector3(0, 1, 2)).Set("hp", 100f));
        Run(1, KeyCode.F);
        Run(.3f);
        // This press comes 16 frames (.32 s) after the first and is ignored, so hp is only 75; the
        // third press, about .54 s in, lands and takes it to 50.
        Run(1, KeyCode.F);
        Run(.2f);
        Assert.Equal(75, enemy.GetHp());
        Run(1, KeyCode.F);
        Run(.1f);
        Assert.Equal(50, enemy.GetHp());
    }

    [Fact]
    public void ParrySendsAHomingShotBackAlongTheCameraAndHeals()
    {
        HomingShot shot = null;
        // The shot floats just ahead of the camera, where the one-frame F parry meets it.
        Load(() => shot = Shot(new Vector3(0, 1.8f, 1.3f)));
        player.hp = 40;
        Run(1, KeyCode.F);
        Run(1);
        // The parry heals to 100 and sends the shot back on layer 12 at speed 40, pointing along
        // the camera's forward.
        Assert.Equal(100, player.hp);
        Assert.Equal(12, shot.gameObject.layer);
        Assert.Equal(40, shot.Get<float>("speed"));
        Near(Camera.forward, shot.transform.forward, .001f);
    }

    [Fact]
    public void StyleRankRisesPastAFullBarAndDropsWhenTheBarRunsOut()
    {
        Load();
        // The first kill scores 60 at multiplier 1 and raises the rank, so the second 60 counts at
        // 1.25, giving 135.
        player.AddScore(Texts("Kill\n"), 60);
        player.AddScore(Texts("Melee\n", " +Critical\n"), 60);
        Run(1);
        Assert.Equal(.2f, Bar("noteBar"), 2);
        Assert.Equal(135, player.currentScore);
        Assert.Equal(2, player.killNumber);
        // The newest lines come first in the score text.
        Assert.Equal(" +Critical\nMelee\nKill\n", Shown("scoreText"));
        Assert.Equal("<color=blue>D</color>estructive", Shown("noteText"));
        // After 1.1 s the bar runs out, the rank drops to E and the score text clears; five
        // seconds later the panel is hidden.
        Run(1.1f);
        Assert.Equal("<color=yellow>E</color>rror", Shown("noteText"));
        Assert.Equal("", Shown("scoreText"));
        Run(5f);
        Assert.False(player.Get<GameObject>("notePanel").activeSelf);
    }

    [Fact]
    public void StyleRankStopsAtSSadistic()
    {
        Load();
        for (int i = 0; i < 10; i++)
        {
            player.AddScore(Texts("Kill\n"), 100);
        }
        Run(1);
        Assert.Equal("<color=red>SS</color>adistic", Shown("noteText"));
        // Each of the ten kills of 100 is scaled by the rank multiplier, which rises .25 per rank
        // from 1 and is held at 2.5 for the last four: 1975 in all.
        Assert.Equal(100 * (1 + 1.25f + 1.5f + 1.75f + 2 + 2.25f + 2.5f * 4), player.currentScore, 2);
    }

    [Fact]
    public void DeadPlayerTakesOnlyRWhichRestartsAtStartPosFromTheSave()
    {
        Load();
        player.currentScore = 120;
        player.SavePlayer(player.transform.position);
        PlayerManager dead = player;
        dead.hp = 0;
        // Walking while dead leaves the player at (0, 1, 0), in the Dead state.
        Run(10, KeyCode.W);
        Assert.True(dead.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Dead"));
        Near(new Vector3(0, 1, 0), dead.transform.position, .001f);
        // R restarts: the old player is destroyed and a new one appears at the StartPos with 100
        // hp and the saved score of 120.
        Run(1, KeyCode.R);
        Run(2);
        player = Find<PlayerManager>();
        Assert.True(dead == null && player != null);
        Assert.Equal(100, player.hp);
        Assert.Equal(120, player.currentScore);
        Near(new Vector3(0, 1, 0), player.transform.position);
    }

    [Fact]
    public void SaveFileIsCreatedEmptyThenRewrittenFromTheCurrentState()
    {
        Load();
        string save = Application.dataPath + "/playerSave.txt";
        // After Load the save file exists and is empty; loading scene 0 again writes it with
        // current values such as hp 100.
        Assert.Equal("", File.ReadAllText(save));
        Host.Load(0);
        Assert.Contains("\"hp\": 100", File.ReadAllText(save));
    }

    [Fact]
    public void LoadRestoresTheSaveAndRebuildsItsGunsFromAllGuns()
    {
        Load();
        player.hp = 70;
        player.currentCeckpoint = 1;
        // The guns are reversed and the player is saved at (3, 1, 4), so the reload can be checked
        // for order and position.
        player.guns.Reverse();
        player.SavePlayer(new Vector3(3, 1, 4));
        Host.Load(0);
        Run(1);
        player = Find<PlayerManager>();
        Assert.Equal(70, player.hp);
        Assert.Equal(1, player.currentCeckpoint);
        Near(new Vector3(3, 1, 4), player.transform.position);
        // The guns come back in the saved order, ID 1 first, each with its ShootCore and parented
        // to the camera.
        Assert.Equal(1, player.guns[0].GetComponent<Gun>().ID);
        Assert.NotNull(player.guns[0].GetComponent<ShootCore>());
        Assert.Equal(0, player.guns[1].GetComponent<Gun>().ID);
        Assert.Same(Camera, player.guns[0].transform.parent);
    }
}
