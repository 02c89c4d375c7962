using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void WalksJumpsAndLandsOnTheFloor()
    {
        Load();
        Vector3 start = player.transform.position;
        Run(10, KeyCode.W);
        Assert.Equal(1.6f, player.transform.position.z - start.z, 2);
        Run(1, KeyCode.Space);
        Run(20);
        Assert.True(player.transform.position.y > start.y + 1);
        Run(60);
        float landed = player.transform.position.y;
        Run(1);
        Assert.InRange(landed, start.y - .3f, start.y + .4f);
        Assert.True(landed - player.transform.position.y < .01f);
        var feet = player.GetComponent<PlayerMovementController>();
        Assert.Same(feet.Get<AudioClip>("landingSound"), feet.Get<AudioSource>("footSounds").clip);
    }
}
