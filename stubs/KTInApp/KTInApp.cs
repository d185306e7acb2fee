// Stand-in for the KTInApp billing plug-in (not rebuilt): the store answers unpaid. Purchase raises
// KTPurchaseFailed and RestorePurchases raises KTRestorePurchaseFailed on the next frame; only a
// test's own call (StoreApproves) makes a purchase succeed.
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public class KTInApp : MonoBehaviour
{
	public delegate void KTInAppDelegate(string value);
	public event KTInAppDelegate KTPurchaseSuccessful;
	public event KTInAppDelegate KTPurchaseFailed;
	public event KTInAppDelegate KTRestorePurchaseSuccessful;
	public event KTInAppDelegate KTRestorePurchaseFailed;

	static KTInApp instance;

	public static KTInApp SharedController()
	{
		if (instance == null) {
			GameObject go = new GameObject("KTInApp");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<KTInApp>();
		}
		return instance;
	}

	public void InitializeInApps(string[] productIds, string[] productNames, bool isConsumable, bool canRestore)
	{
		Debug.Log("KTInApp: " + productIds.Length + " products");
	}

	public void Purchase(string productId)
	{
		Debug.Log("KTInApp: purchase " + productId + " refused, nothing is paid");
		StartCoroutine(Answer(() => { if (KTPurchaseFailed != null) KTPurchaseFailed("Payment not available"); }));
	}

	public void RestorePurchases()
	{
		Debug.Log("KTInApp: nothing to restore");
		StartCoroutine(Answer(() => { if (KTRestorePurchaseFailed != null) KTRestorePurchaseFailed("No purchases to restore"); }));
	}

	/// <summary>For tests only: the store reports the product as paid.</summary>
	internal void StoreApproves(string productId)
	{
		if (KTPurchaseSuccessful != null) KTPurchaseSuccessful(productId);
	}

	IEnumerator Answer(System.Action answer)
	{
		yield return null;
		answer();
	}
}
