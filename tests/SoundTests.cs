using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundTests
{
    [Fact]
    public void SoundButtonFlipsSavesAndSwapsTheIcon()
    {
        PlayerPrefs.DeleteAll();
        Engine.Open(() =>
        {
            var button = new GameObject("Sound");
            button.AddComponent<Image>();
            var sound = button.AddComponent<CSound>();
            sound.SoundsOn = new Sprite { name = "On" };
            sound.SoundsOff = new Sprite { name = "Off" };
        });
        Engine.Step();
        var csound = GameObject.Find("Sound").GetComponent<CSound>();
        var icon = csound.GetComponent<Image>();
        Assert.Equal("On", icon.sprite.name);

        csound.SoundR();
        Assert.True(AudioListener.pause);
        Assert.Equal("Off", icon.sprite.name);
        Assert.Equal(0, PlayerPrefs.GetFloat("SaveSound"));

        csound.SoundR();
        Assert.False(AudioListener.pause);
        Assert.Equal("On", icon.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetFloat("SaveSound"));
    }
}
