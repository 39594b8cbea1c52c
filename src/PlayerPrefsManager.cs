/*
 * Keeps game settings and progress in Unity PlayerPrefs through static methods, so callers need no
 * instance. Boolean flags are stored as plain ints, 1 for true and 0 for false. Character choices,
 * high score, barnacles, achievement data and unlock records are stored as strings passed through
 * Assets.USecurity.AES.Encrypt with one shared password constant, and each getter decrypts them.
 * SetInitialValues writes a default only for keys that are absent. Unlocks store the encrypted
 * text id + "_unlocked" under a key built from the id, and a check passes only when decryption
 * gives back that same text.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour {

    /// <summary>
    /// Also the prefix of per-model unlock keys, e.g. "character_model_default_unlocked".
    /// </summary>
    const string CHARACTER_MODEL_KEY = "character_model";
    /// <summary>
    /// Also the prefix of per-texture unlock keys, e.g.
    /// "character_texture_default_skin_0_unlocked".
    /// </summary>
    const string CHARACTER_TEXTURE_KEY = "character_texture";

	const string HIGHSCORE_KEY = "highscore";
    const string USE_GYRO_KEY = "use_gyro";

    const string TUTORIAL_KEY = "tutorial";
    const string MUTE_KEY = "mute";

    const string BARNACLES_KEY = "barnacles";

    /// <summary>
    /// Shared by every Encrypt and Decrypt call in this class.
    /// </summary>
    const string ENCRYPTION_PASSWORD = "ENCRYPTION_PASSWORD_PLACEHOLDER";

    const string FEEDBACK_KEY = "feedback";
    const string FACEBOOK_LIKE_KEY = "facebook_like";

    const string AUTOMATIC_SIGN_IN_KEY = "automatic_sign_in";

    /// <summary>
    /// Each default is written only when its key is missing, so calling this again keeps the
    /// player's saved choices. Automatic sign-in and high score get no default here; their getters
    /// return false and 0 for a missing key.
    /// </summary>
    public static void SetInitialValues()
    {

        if (!PlayerPrefs.HasKey(USE_GYRO_KEY))
            SetUseGyro(true);

        if (!PlayerPrefs.HasKey(CHARACTER_MODEL_KEY))
            SetCharacterModel("default");

        if (!PlayerPrefs.HasKey(CHARACTER_TEXTURE_KEY))
            SetCharacterTexture("default_skin_0");

        if (!PlayerPrefs.HasKey(TUTORIAL_KEY))
            SetTutorialIsActive(true);

        if (!PlayerPrefs.HasKey(MUTE_KEY))
            SetMuteSound(false);

        // Builds the same key that SetCharacterModelUnlocked writes for "default", so the default
        // model and texture start out unlocked.
        if (!PlayerPrefs.HasKey(CHARACTER_MODEL_KEY + "_" + "default" + "_unlocked"))
            SetCharacterModelUnlocked("default");

        if (!PlayerPrefs.HasKey(CHARACTER_TEXTURE_KEY + "_" + "default_skin_0" + "_unlocked"))
            SetCharacterTextureUnlocked("default_skin_0");

        if (!PlayerPrefs.HasKey(BARNACLES_KEY))
            SetBarnacles(0);

        if(!PlayerPrefs.HasKey(FEEDBACK_KEY))
            SetFeedbackGiven(false);

        if(!PlayerPrefs.HasKey(FACEBOOK_LIKE_KEY))
            SetFBLikeGiven(false);

        // The setters themselves never call Save, so this is the only flush to disk in the class.
        PlayerPrefs.Save();
    }

    public static bool TutorialIsActive()
	{
		// GetInt returns 0 for a missing key, so an absent flag reads as false, and so does any
		// stored value other than 1.
		return PlayerPrefs.GetInt (TUTORIAL_KEY) == 1;
	}

	public static void SetTutorialIsActive(bool value)
	{
		PlayerPrefs.SetInt (TUTORIAL_KEY, value ? 1 : 0);
	}

    public static void SetUseGyro(bool value)
    {
        PlayerPrefs.SetInt(USE_GYRO_KEY, value ? 1 : 0);
    }

    public static bool UseGyro()
    {
        return PlayerPrefs.GetInt(USE_GYRO_KEY) == 1;
    }

    public static void SetAutomaticSignIn(bool value)
    {
        PlayerPrefs.SetInt(AUTOMATIC_SIGN_IN_KEY, value ? 1 : 0);    
    }

    public static bool AutomaticSignIn()
    {
        return PlayerPrefs.GetInt(AUTOMATIC_SIGN_IN_KEY) == 1;
    }

    public static void SetMuteSound(bool value)
    {
        PlayerPrefs.SetInt(MUTE_KEY, value ? 1 : 0);
    }

    public static bool MuteSound()
    {
        return PlayerPrefs.GetInt(MUTE_KEY) == 1;
    }

    public static bool FeedbackGiven()
    {
        return PlayerPrefs.GetInt(FEEDBACK_KEY) == 1;
    }

    public static void SetFeedbackGiven(bool value)
    {
        PlayerPrefs.SetInt(FEEDBACK_KEY, value ? 1 : 0);
    }

    public static bool FBLikeGiven()
    {
        return PlayerPrefs.GetInt(FACEBOOK_LIKE_KEY) == 1;
    }

    public static void SetFBLikeGiven(bool value)
    {
        PlayerPrefs.SetInt(FACEBOOK_LIKE_KEY, value ? 1 : 0);
    }

    public static void SetCharacterModel(string id)
    {
        // The id is stored encrypted, so GetCharacterModel must decrypt it with the same password.
        string encryptedString = Assets.USecurity.AES.Encrypt(id, ENCRYPTION_PASSWORD);
        PlayerPrefs.SetString(CHARACTER_MODEL_KEY, encryptedString);
    }

    public static string GetCharacterModel()
    {
        string encryptedString = PlayerPrefs.GetString(CHARACTER_MODEL_KEY);
        return Assets.USecurity.AES.Decrypt(encryptedString, ENCRYPTION_PASSWORD);
    }

    public static void SetCharacterTexture(string id)
    {
        string encryptedString = Assets.USecurity.AES.Encrypt(id, ENCRYPTION_PASSWORD);
        PlayerPrefs.SetString(CHARACTER_TEXTURE_KEY, encryptedString);
    }

    public static string GetCharacterTexture()
    {
        string encryptedString = PlayerPrefs.GetString(CHARACTER_TEXTURE_KEY);
        return Assets.USecurity.AES.Decrypt(encryptedString, ENCRYPTION_PASSWORD);
    }

    public static void SetHighScore(long score)
    {
        string encryptedString = Assets.USecurity.AES.Encrypt(score.ToString(), ENCRYPTION_PASSWORD);
        PlayerPrefs.SetString(HIGHSCORE_KEY, encryptedString);
    }

    /// <summary>
    /// Returns 0 when the key is missing or empty, or when the decrypted text does not parse as a
    /// long, because TryParse sets score to 0 on failure. For example, a stored encryption of
    /// "1500" returns 1500.
    /// </summary>
    public static long GetHighScore()
    {
        long score = 0;
        string encryptedString = PlayerPrefs.GetString(HIGHSCORE_KEY);
        if (!string.IsNullOrEmpty(encryptedString))
        {
            long.TryParse(Assets.USecurity.AES.Decrypt(encryptedString, ENCRYPTION_PASSWORD), out score);
        }
        return score;
    }

    /// <summary>
    /// The achievement id itself is used as the PlayerPrefs key, with no prefix. The stored value
    /// is the encrypted id + "_unlocked".
    /// </summary>
    public static void SetAchievementUnlocked(string id, bool unlocked)
    {
        string encryptedString = Assets.USecurity.AES.Encrypt(id + "_unlocked", ENCRYPTION_PASSWORD);
        PlayerPrefs.SetString(id, encryptedString);
    }

    /// <summary>
    /// An absent key returns false without decrypting. Otherwise, id "ach1" counts as unlocked only
    /// if its value decrypts to "ach1_unlocked", so a value copied from another id fails the check.
    /// </summary>
    public static bool AchievementIsUnlocked(string id)
    {
        string encryptedString = PlayerPrefs.GetString(id);
        if (string.IsNullOrEmpty(encryptedString))
        {
            return false;
        }
        return Assets.USecurity.AES.Decrypt(encryptedString, ENCRYPTION_PASSWORD) == id + "_unlocked";
    }

    public static void SetAchievementIncrementalValue(string id, int incrementalValue)
    {
        string encryptedString = Assets.USecurity.AES.Encrypt(incrementalValue.ToString(), ENCRYPTION_PASSWORD);
        // Stored under id + "_incremental_value", a separate key from the unlock flag under id.
        PlayerPrefs.SetString(id + "_incremental_value", encryptedString);
    }

    /// <summary>
    /// Returns 0 for a missing key or text that does not parse as an int.
    /// </summary>
    public static int GetAchievementIncrementalValue(string id)
    {
        int val = 0;
        string encryptedString = PlayerPrefs.GetString(id + "_incremental_value");
        if (!string.IsNullOrEmpty(encryptedString))
        {
            int.TryParse(Assets.USecurity.AES.Decrypt(encryptedString, ENCRYPTION_PASSWORD), out val);
        }
        return val;

    }

    public static void SetCharacterModelUnlocked(string id)
    {
        string encryptedString = Assets.USecurity.AES.Encrypt(id + "_unlocked", ENCRYPTION_PASSWORD);
        // For id "default" the key is "character_model_default_unlocked" and the value is the
        // encrypted "default_unlocked".
        PlayerPrefs.SetString(CHARACTER_MODEL_KEY + "_" + id + "_unlocked", encryptedString);
    }

    public static bool CharacterModelIsUnlocked(string id)
    {
        string unlockKey = CHARACTER_MODEL_KEY + "_" + id + "_unlocked";
        string encryptedString = PlayerPrefs.GetString(unlockKey);
        if (string.IsNullOrEmpty(encryptedString))
        {
            return false;// if character hasn't been unlocked yet, return false
        }
        // Compares against the id-specific text, so only a value written for this same id counts.
        return Assets.USecurity.AES.Decrypt(encryptedString, ENCRYPTION_PASSWORD) == id + "_unlocked";
    }

    public static void SetCharacterTextureUnlocked(string id)
    {
        string encryptedString = Assets.USecurity.AES.Encrypt(id + "_unlocked", ENCRYPTION_PASSWORD);
        PlayerPrefs.SetString(CHARACTER_TEXTURE_KEY + "_" + id + "_unlocked", encryptedString);
    }

    public static bool CharacterTextureIsUnlocked(string id)
    {
        string unlockKey = CHARACTER_TEXTURE_KEY + "_" + id + "_unlocked";
        string encryptedString = PlayerPrefs.GetString(unlockKey);
        if (string.IsNullOrEmpty(encryptedString))
        {
            return false;// if texture hasn't been unlocked yet, return false
        }
        // Same check as CharacterModelIsUnlocked, but using the texture key prefix.
        return Assets.USecurity.AES.Decrypt(encryptedString, ENCRYPTION_PASSWORD) == id + "_unlocked";
    }

    /// <summary>
    /// Purchases add to the balance by reading GetBarnacles and writing the sum back here.
    /// </summary>
    public static void SetBarnacles(int barnaclesValue)
    {
        string encryptedString = Assets.USecurity.AES.Encrypt(barnaclesValue.ToString(), ENCRYPTION_PASSWORD);
        PlayerPrefs.SetString(BARNACLES_KEY, encryptedString);
    }

    /// <summary>
    /// Returns 0 for a missing key or text that does not parse as an int.
    /// </summary>
    public static int GetBarnacles()
    {
        int barnaclesValue = 0;
        string encryptedString = PlayerPrefs.GetString(BARNACLES_KEY);
        if (!string.IsNullOrEmpty(encryptedString))
        {
            int.TryParse(Assets.USecurity.AES.Decrypt(encryptedString, ENCRYPTION_PASSWORD), out barnaclesValue);
        }
        return barnaclesValue;
    }

}
