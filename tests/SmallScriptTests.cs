using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallScriptTests : Play
{
    [Fact]
    public void UpdateScoreShowsThePlayersScore()
    {
        Load(() =>
        {
            var text = Level.Add<Text>(Level.Obj("Score", PlayerPrefab.transform));
            Level.Add<UpdateScore>(text.gameObject, "playerMovement", PlayerPrefab.GetComponent<PlayerManager>(), "text", text);
        });
        Assert.Equal("Score: 0", Find<UpdateScore>().text.text);
        player.AddScore(Texts("Kill\n"), 40);
        Run(1);
        Assert.Equal("Score: 40", Find<UpdateScore>().text.text);
    }
}
