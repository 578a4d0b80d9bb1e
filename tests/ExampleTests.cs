using UnityEngine;
using Xunit;

public class ExampleTests : GameTest
{
    [Fact]
    public void TheLevelSceneStartsAndLoadsItsMap()
    {
        LevelScene scene = LevelScene.Build();
        Engine.Run(0.5f);
        Assert.Equal(30, scene.LevelManager.MapSize.x);
        Assert.Equal(70, scene.Player.GetComponent<CharacterHP>().CurrentHP);
    }
}
