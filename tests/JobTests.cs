using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void Battle_card_played_by_drag_hits_the_enemy()
    {
        NewGame();
        StartStage();
        Assert.Equal(GameManager.GameState.RoundUpdate, gm.gs);
        Assert.Equal(5, rc.item.Count);
        PlayCard(HandCard(1));
        Assert.Equal(5, GameManager.Enemycs.hp);
        Assert.Equal("5/8", GameManager.Enemycs.hp_txt.text);
        NoErrors();
    }
}
