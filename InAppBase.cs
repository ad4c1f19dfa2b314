using UnityEngine;

/// <summary>
/// In-app purchases behind a single instance that survives scene loads. The store answers through
/// the public callbacks, sent by message to this object, and each hands on to the platform's
/// ...Native method.
/// </summary>
public abstract class InAppBase : MonoBehaviour
{
	private static InAppBase instance = null;

	public static InAppBase GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		// A second copy destroys its own GameObject, and the first one stays.
		if ( (instance != null) && (instance != this) )
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void Start()
	{
		InitNative();
	}

	protected abstract void InitNative();

	protected abstract void RequestPurchaseNative(string name);

	protected abstract void RequestRestoreNative(bool auto = false);

	protected abstract void purchaseRestoreCallbackNative(string productId);

	protected abstract void retrieveInAppPricesNative();

	protected abstract void purchaseCompleteCallbackNative(string productId);

	protected abstract void purchaseCancelledCallbackNative(string productId);

	protected abstract void purchaseErrorCallbackNative(string productId);

	public void RequestPurchase(string name)
	{
		RequestPurchaseNative(name);
	}

	public void purchaseCompleteCallback(string productId)
	{
		purchaseCompleteCallbackNative(productId);
	}

	public void purchaseCancelledCallback(string productId)
	{
		purchaseCancelledCallbackNative(productId);
	}

	public void purchaseErrorCallback(string productId)
	{
		purchaseErrorCallbackNative(productId);
	}

	public void purchaseRestoreCallback(string productId)
	{
		purchaseRestoreCallbackNative(productId);
	}
}
