// Stand-ins for the game's outside assets, not the assets themselves: Invector's character
// controller (health and a death event only), Standard Assets' cross-platform input (read from
// Input) and image effects (no GPU: nothing is drawn), the ConsoliAds ad SDK (no ad network: it prints what it would
// show), the GSF in-app purchase service (no store: it refuses, so nothing is ever bought) and the
// minimap's icon.
using UnityEngine;
using UnityEngine.Events;

namespace Invector
{
	public class vCharacter : MonoBehaviour
	{
		public float currentHealth = 100;
		public UnityEvent onDead = new UnityEvent();
		bool dead;

		// Raises onDead once, when health first falls to 0 or below.
		void Update()
		{
			if (currentHealth <= 0 && !dead)
			{
				dead = true;
				onDead.Invoke();
			}
		}
	}

	public class v_AIController : vCharacter { }
}

namespace Invector.CharacterController
{
	public class vThirdPersonController : vCharacter
	{
		public float fastRunningSpeed = 1;
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
		public static bool GetButton(string name) => Input.GetButton(name);
		public static float GetAxis(string name) => Input.GetAxis(name);
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class ImageEffectBase : MonoBehaviour
	{
		public Material material = new Material("ImageEffect");
	}

	public static class ImageEffects
	{
		public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
		{
			material.SetFloat("_Angle", angle);
			material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
		}
	}
}

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds();
	public string rateUsURL, moreFunURL;

	public void LogScreen(string title) => Say("screen " + title);
	public void ShowInterstitial(int sceneIndex) => Say("interstitial at place " + sceneIndex);
	public void ShowBanner(int sceneIndex) => Say("banner at place " + sceneIndex);
	public void HideBanner() => Say("banner hidden");
	public void LoadNativeAd(int sceneIndex) => Say("native ad loaded at place " + sceneIndex);
	public void ShowNativeAd() => Say("native ad shown");
	public void HideNativeAd() => Say("native ad hidden");
	public string RateUsURL() => rateUsURL;
	public string MoreFunURL() => moreFunURL;

	static void Say(string what) => Debug.Log("Ads: " + what);
}

public class GSF_InAppController
{
	public static GSF_InAppController Instance = new GSF_InAppController();

	public void BuyInAppProduct(int productIndex) => Debug.Log("Store: purchase of product " + productIndex + " refused, no store here");
	public void RestorePurchases() => Debug.Log("Store: restore refused, no store here");
}

public class bl_MiniMapItem : MonoBehaviour { }
