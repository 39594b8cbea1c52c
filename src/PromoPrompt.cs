/*
 * Shows the promo dialog and dim once, after the sign-in key exists and before Claim has stored
 * the promo key; Claim then sets a fixed model and skin.
 */
using UnityEngine;

public class PromoPrompt : MonoBehaviour {

	const string WORLD_CUP_PROMO_KEY = "world_cup_promo";

	bool prompt;

	public GameObject dim;// part of dialogue (screen dim)
	public GameObject promo;

	void Update ()
	{
		if(!PlayerPrefs.HasKey(WORLD_CUP_PROMO_KEY) && !prompt && PlayerPrefs.HasKey("automatic_sign_in"))
		{
			promo.SetActive(true);
			dim.SetActive(true);
			prompt = true;
		}
	}

	public void Claim()
	{
		PlayerPrefs.SetString(WORLD_CUP_PROMO_KEY, "yes");
		PlayerPrefsManager.SetCharacterModel("default");
		PlayerPrefsManager.SetCharacterTexture("default_skin_croatia");
	}
}
