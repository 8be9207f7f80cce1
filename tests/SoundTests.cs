/*
 * Sends music and effect requests through the message center and checks what the two players'
 * audio sources hold. It then switches both sounds off and boots a second run on the same save
 * folder, where both switches come back off. While music is off, a music request leaves the source
 * stopped, and reopening music lets it play again.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
    [Fact]
    public void MusicAndEffectsPlayThroughTheMessagesAndTheSwitchesAreSaved()
    {
        string save;
        using (var w = new World())
        {
            // Kept so that the second run boots from the folder this run writes into.
            save = w.Save;
            w.ReachMain();
            MSGCenter.GetInstance().RunListener("PLAY_BGM", new MicData("bgMain", true));
            AudioSource bgm = BGMPlayer.GetAudioSource();
            Assert.Equal("bgMain", bgm.clip.name);
            Assert.True(bgm.isPlaying && bgm.loop);
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.btn_Normal));
            Assert.Equal(AudioDefine.btn_Normal, EffectPlayer.GetAudioSource().lastOneShot.name);

            SoundManager.GetInstance().CloseBGM();
            SoundManager.GetInstance().CloseEffect();
            Assert.False(bgm.isPlaying);
        }
        using (var w = new World(save))
        {
            w.ReachMain();
            // These values are read back from the save folder, since nothing in this run has set
            // them.
            Assert.False(SoundManager.GetInstance().isBGMOpen());
            Assert.False(SoundManager.GetInstance().isEffectOpen());
            MSGCenter.GetInstance().RunListener("PLAY_BGM", new MicData("bgBattle", true));
            Assert.False(BGMPlayer.GetAudioSource().isPlaying);
            SoundManager.GetInstance().OpenBGM();
            Assert.True(SoundManager.GetInstance().isBGMOpen());

            // Music switched off and on holds one clip: going back to the one before keeps it playing.
            SoundManager.GetInstance().CloseBGM();
            SoundManager.GetInstance().OpenBGM();
            SoundManager.GetInstance().PlayPreBGM();
            Assert.True(BGMPlayer.GetAudioSource().isPlaying);
        }
    }
}
