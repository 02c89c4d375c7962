/*
 * Drives enemies through a level built by Play.Load and checks chasing, turning, attacks, homing
 * shots, the face's beam and death by stepping frames and reading health, score text, animator
 * parameters and physics state. An int argument to Run counts frames and a float counts seconds at
 * .02 each. So Run(5) is a tenth of a second, while Run(10f) is 500 frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : Play
{
    [Fact]
    public void EnemyChasesDiesOnceAsARagdollHealsThePlayerNearAndIsRemoved()
    {
        GameObject striker = null;
        // The striker starts 6 units ahead of the player and must be at z 1.5 after 75 frames, so
        // it has closed 4.5 units.
        Load(() => striker = Level.Striker(new Vector3(0, .15f, 6)));
        Run(1.5f);
        Assert.Equal(1.5f, striker.transform.position.z, 2);
        var enemy = striker.GetComponent<EnemyManager>();
        // Health is lowered first so the heal from a nearby kill can be seen: 50 plus the 30
        // expected below gives 80.
        player.hp = 50;
        enemy.TakeDamage(striker.transform.position, 50);
        Run(5);
        Assert.Equal(80, player.hp);
        // A dead enemy has its navigation off, sits on layer 10 and has a non-kinematic body,
        // which is its ragdoll state.
        Assert.False(enemy.agent.enabled);
        Assert.Equal(10, striker.layer);
        Assert.False(striker.GetComponent<Rigidbody>().isKinematic);
        // Ten seconds on, the GameObject is destroyed, and Unity's overloaded equality makes a
        // destroyed object compare equal to null.
        Run(10f);
        Assert.True(striker == null);
    }

    [Fact]
    public void KillFarFromThePlayerHealsNothing()
    {
        EnemyManager enemy = null;
        // At z 6 the kill is outside the healing range, so the player's 50 hp must stay as it is.
        Load(() => enemy = Dummy(new Vector3(0, 1, 6)));
        player.hp = 50;
        enemy.TakeDamage(enemy.transform.position, 50);
        Run(1);
        Assert.True(enemy.killed);
        Assert.Equal(50, player.hp);
    }

    [Fact]
    public void StrikerInReachPunchesLungesHurtsThePlayerAndWalksAgainOnLanding()
    {
        GameObject striker = null;
        Load(() => striker = Level.Striker(new Vector3(0, .15f, 4)));
        Run(1f);
        // Yaw 180 means the striker faces down the z axis, toward the player at the origin.
        Assert.Equal(180, striker.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(true, striker.GetComponent<Animator>().parameters["Punch"]);
        // JumpForward is sent by hand as an animation event would send it; 25 damage lands within
        // 10 frames and the agent stays off while airborne.
        striker.SendMessage("JumpForward");
        Run(10);
        Assert.Equal(75, player.hp);
        Assert.False(striker.GetComponent<NavMeshAgent>().enabled);
        Run(1f);
        Assert.True(striker.GetComponent<NavMeshAgent>().enabled && striker.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void ShooterFacesThePlayerTriggersShootingAndItsShootFiresAHomingShot()
    {
        ShooterBehaviour shooter = null;
        // From (4, 1, 4) the direction to the origin is (-4, -4), whose yaw is 225, so the shooter
        // already faces the player after Load's one frame.
        Load(() => shooter = Shooter(new Vector3(4, 1, 4)));
        Assert.Equal(225, shooter.transform.rotation.eulerAngles.y, 1);
        var parameters = shooter.GetComponent<Animator>().parameters;
        // Shooting is still unset after 45 frames and set by frame 50, which pins the trigger to
        // about one second.
        Run(.9f);
        Assert.False(parameters.ContainsKey("Shooting"));
        Run(.1f);
        Assert.Equal(true, parameters["Shooting"]);
        shooter.gameObject.SendMessage("Shoot");
        Run(1.2f);
        Assert.Equal(75, player.hp);
        Assert.Null(Find<HomingShot>());
    }

    [Fact]
    public void SentBackShotExplodesOnTheEnemyOnceScoringThrowBackAndHeadShotButNotHurtingThePlayer()
    {
        GameObject striker = null;
        Load(() =>
        {
            striker = Level.Striker(new Vector3(0, 0, 6));
            striker.GetComponent<EnemyManager>().Set("hp", 40f);
            // The shot sits just before the player's camera, so the single F frame below parries
            // it back at the striker.
            Shot(new Vector3(0, 1.95f, 1.3f));
        });
        Run(1, KeyCode.F);
        Run(1);
        // Health is set after the parry, so an unchanged 60 shows the explosion did not reach the
        // player.
        player.hp = 60;
        Run(10);
        Assert.Equal(0, striker.GetComponent<EnemyManager>().GetHp());
        Assert.Equal(80, player.currentScore);
        Assert.Equal(" +HeadShot\nThrowBack\n", Shown("scoreText"));
        Assert.Equal(60, player.hp);
        Assert.Null(Find<HomingShot>());
    }

    [Fact]
    public void FaceTurnsToThePlayerFiresChargesAndItsBigShotHurtsThePlayerThenItFallsDead()
    {
        MalicousFaceBehaviour face = null;
        Load(() =>
        {
            face = Face(new Vector3(10, 3, 8), 90);
            Level.Box(Level.Obj("Room", null, new Vector3(0, 1, 0), 8), new Vector3(12, 4, 12), true);
        });
        Run(1f);
        // The face starts at yaw 90 and is only partway round after 50 frames; facing the origin
        // from (10, 8) would be 231.34.
        Assert.InRange(face.transform.rotation.eulerAngles.y, 134, 137);
        Run(2.2f);
        face.gameObject.SendMessage("Shoot");
        face.gameObject.SendMessage("StartBigShot");
        Assert.NotNull(Find<HomingShot>());
        // The mouth plus one child, the charge effect that StartBigShot spawns.
        Assert.Equal(2, face.Get<GameObject>("mouth").GetComponentsInChildren<Transform>().Length);
        face.gameObject.SendMessage("BigShot");
        // BigShot hits at once, taking 50 hp without a frame being stepped.
        Assert.Equal(50, player.hp);
        var line = face.Get<LineRenderer>("lineRenderer");
        Run(.5f);
        Assert.Equal(.35f, line.startWidth, 2);
        Near(player.transform.position, line.positions[1], 1);
        face.GetComponent<EnemyManager>().TakeDamage(face.transform.position, 50);
        Run(.5f);
        Assert.True(face.transform.position.y < 2);
    }

    [Fact]
    public void BigShotOnACoinScoresChargebackAndHurtsNoPlayer()
    {
        MalicousFaceBehaviour face = null;
        Load(() =>
        {
            // Yaw 231.34 aims from (10, 1, 8) straight at the origin, and the coin at (5, 1, 4) is
            // the midpoint of that line, so the beam meets the coin before the player.
            face = Face(new Vector3(10, 1, 8), 231.34f);
            Object.Instantiate(Level.Coin(), new Vector3(5, 1, 4), Quaternion.identity);
        });
        face.gameObject.SendMessage("BigShot");
        Assert.Equal(100, player.hp);
        // 600 points at the 1.25 multiplier.
        Assert.Equal(600 * 1.25f, player.currentScore);
        Assert.Equal("CHARGEBACK", Shown("scoreText"));
        Assert.Equal(2, face.Get<LineRenderer>("lineRenderer").positionCount);
    }
}
