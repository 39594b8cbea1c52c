/*
 * Tests the saved-settings layer through PlayerPrefsManager. It checks which defaults
 * SetInitialValues fills in and writes to playerprefs.txt, and that stored progress reads back
 * through the manager while the raw string differs from the plain value. It also checks that a
 * value copied to another key does not unlock it, and that missing or unparsable numbers read as
 * 0.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : SceneTest
{
    [Fact]
    public void InitialValuesFillOnlyMissingKeysOnceAndAreSaved()
    {
        // With the file gone, its contents afterwards can only come from what SetInitialValues
        // writes.
        File.Delete("playerprefs.txt");
        // A key set before initialising must keep its value, which is why UseGyro still reads
        // false.
        PlayerPrefsManager.SetUseGyro(false);
        PlayerPrefsManager.SetInitialValues();

        Assert.False(PlayerPrefsManager.UseGyro());
        Assert.True(PlayerPrefsManager.TutorialIsActive());
        Assert.False(PlayerPrefsManager.MuteSound());
        Assert.False(PlayerPrefsManager.FeedbackGiven());
        Assert.False(PlayerPrefsManager.FBLikeGiven());
        // automatic_sign_in is not among the defaults, so it stays absent.
        Assert.False(PlayerPrefs.HasKey("automatic_sign_in"));
        Assert.Equal("default", PlayerPrefsManager.GetCharacterModel());
        Assert.Equal("default_skin_0", PlayerPrefsManager.GetCharacterTexture());
        Assert.True(PlayerPrefsManager.CharacterModelIsUnlocked("default"));
        Assert.True(PlayerPrefsManager.CharacterTextureIsUnlocked("default_skin_0"));
        Assert.True(PlayerPrefs.HasKey("barnacles"));
        Assert.Contains("character_texture_default_skin_0_unlocked", File.ReadAllText("playerprefs.txt"));

        // Values read before a second call must match after it, so keys already present are not
        // rewritten.
        string textureUnlock = PlayerPrefs.GetString("character_texture_default_skin_0_unlocked");
        string model = PlayerPrefs.GetString("character_model");
        PlayerPrefsManager.SetInitialValues();
        Assert.Equal(textureUnlock, PlayerPrefs.GetString("character_texture_default_skin_0_unlocked"));
        Assert.Equal(model, PlayerPrefs.GetString("character_model"));
    }

    [Fact]
    public void ProgressIsStoredEncryptedAndOnlyReadBackUnderItsOwnKey()
    {
        // 123456789012 is above int.MaxValue (2147483647), so the high score must round-trip as a
        // long.
        PlayerPrefsManager.SetHighScore(123456789012);
        PlayerPrefsManager.SetBarnacles(1500);
        // first_rock still reads back as unlocked with false as the second argument.
        PlayerPrefsManager.SetAchievementUnlocked("first_rock", false);
        PlayerPrefsManager.SetAchievementIncrementalValue("eggs", 42);
        PlayerPrefsManager.SetCharacterModelUnlocked("hermit");
        PlayerPrefsManager.SetCharacterTextureUnlocked("skin_1");
        PlayerPrefsManager.SetAutomaticSignIn(true);
        PlayerPrefsManager.SetMuteSound(true);
        PlayerPrefsManager.SetTutorialIsActive(false);
        PlayerPrefsManager.SetFeedbackGiven(true);
        PlayerPrefsManager.SetFBLikeGiven(true);

        Assert.Equal(123456789012, PlayerPrefsManager.GetHighScore());
        Assert.Equal(1500, PlayerPrefsManager.GetBarnacles());
        // The raw string stored for 1500 is not "1500", so barnacles are not saved as plain text.
        Assert.NotEqual("1500", PlayerPrefs.GetString("barnacles"));
        Assert.True(PlayerPrefsManager.AchievementIsUnlocked("first_rock"));
        // Keys never set read as locked.
        Assert.False(PlayerPrefsManager.AchievementIsUnlocked("last_rock"));
        Assert.Equal(42, PlayerPrefsManager.GetAchievementIncrementalValue("eggs"));
        Assert.True(PlayerPrefsManager.CharacterModelIsUnlocked("hermit"));
        Assert.False(PlayerPrefsManager.CharacterModelIsUnlocked("shark"));
        Assert.True(PlayerPrefsManager.CharacterTextureIsUnlocked("skin_1"));
        Assert.True(PlayerPrefsManager.AutomaticSignIn());
        Assert.True(PlayerPrefsManager.MuteSound());
        Assert.False(PlayerPrefsManager.TutorialIsActive());
        Assert.True(PlayerPrefsManager.FeedbackGiven());
        Assert.True(PlayerPrefsManager.FBLikeGiven());

        // Copying hermit's stored value under shark's key does not unlock shark, so a stored value
        // only counts under the key it was written for.
        PlayerPrefs.SetString("character_model_shark_unlocked", PlayerPrefs.GetString("character_model_hermit_unlocked"));
        Assert.False(PlayerPrefsManager.CharacterModelIsUnlocked("shark"));
    }

    [Fact]
    public void NumbersMissingOrNotParsingReadAsZero()
    {
        // With nothing saved, every number reads 0.
        Assert.Equal(0, PlayerPrefsManager.GetHighScore());
        Assert.Equal(0, PlayerPrefsManager.GetBarnacles());
        Assert.Equal(0, PlayerPrefsManager.GetAchievementIncrementalValue("eggs"));

        PlayerPrefsManager.SetCharacterModel("default");
        // A stored model name is reused as a value that does not parse as a number under the
        // numeric keys.
        string notANumber = PlayerPrefs.GetString("character_model");
        PlayerPrefs.SetString("highscore", notANumber);
        PlayerPrefs.SetString("barnacles", notANumber);
        PlayerPrefs.SetString("eggs_incremental_value", notANumber);
        Assert.Equal(0, PlayerPrefsManager.GetHighScore());
        Assert.Equal(0, PlayerPrefsManager.GetBarnacles());
        Assert.Equal(0, PlayerPrefsManager.GetAchievementIncrementalValue("eggs"));
    }
}
