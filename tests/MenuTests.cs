using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SoundButtonFlipsTheSettingAndItsSpriteAndSilencesClicks()
    {
        Player.Start();
        var sound = GameObject.Find("SoundButton").GetComponent<Image>();
        Assert.Equal("sound_on", sound.sprite.name);
        Player.Run("click SoundButton");
        Assert.Equal("sound_off", sound.sprite.name);
        Debug.Logs.Clear();
        Player.Run("click RateButton");
        Assert.False(Logged("sound click"));
        Player.Run("click SoundButton");
        Assert.Equal("sound_on", sound.sprite.name);
        Player.Run("click RateButton");
        Assert.True(Logged("sound click"));
    }
}
