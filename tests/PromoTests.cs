/*
 * Checks the promo prompt across one launch and the next. The prompt stays hidden until automatic
 * sign-in is stored, and it then shows with its dim overlay. Once hidden, it does not come back. A
 * claim saves a model and texture that keep a later prompt hidden. Both objects start inactive, so
 * any active one was switched on by the prompt.
 */
using UnityEngine;
using Xunit;

public class PromoTests : SceneTest
{
    static PromoPrompt Promo()
    {
        PromoPrompt prompt = Make<PromoPrompt>("PromoPrompt");
        prompt.promo = new GameObject("Promo");
        prompt.dim = new GameObject("Dim");
        prompt.promo.SetActive(false);
        prompt.dim.SetActive(false);
        return prompt;
    }

    [Fact]
    public void ThePromoShowsOnceAfterSignInIsStoredAndAClaimSelectsItsSkinForGood()
    {
        PromoPrompt prompt = Promo();
        Engine.Run(0.1f);
        Assert.False(prompt.promo.activeSelf);
        // Storing false is enough to show the promo, so it reacts to the key being set, not to its
        // value.
        PlayerPrefsManager.SetAutomaticSignIn(false);
        Engine.Frame();
        Assert.True(prompt.promo.activeSelf);
        Assert.True(prompt.dim.activeSelf);
        prompt.promo.SetActive(false);
        Engine.Run(0.1f);
        Assert.False(prompt.promo.activeSelf);

        prompt.Claim();
        Assert.Equal("default", PlayerPrefsManager.GetCharacterModel());
        Assert.Equal("default_skin_croatia", PlayerPrefsManager.GetCharacterTexture());
        // A second prompt acts as the next launch, with the claim's saved values still in place.
        PromoPrompt nextLaunch = Promo();
        Engine.Run(0.1f);
        Assert.False(nextLaunch.promo.activeSelf);
    }
}
