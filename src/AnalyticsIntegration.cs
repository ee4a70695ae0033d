using UnityEngine;

// The analytics facade the game calls: it is the game's own UnityAnalyticsIntegration component, created
// on first access and kept across scene loads, plus the currency codes the store reports.
public static class AnalyticsIntegration {
	// ISO codes of the store currencies (Enum.Parse of the store's currency code).
	public enum eCurrency {
		KRW,
		JPY,
		USD,
		IDR,
		EUR,
	}

	static UnityAnalyticsIntegration m_Instance = null;

	public static UnityAnalyticsIntegration Instance {
		get {
			if (null == m_Instance) {
				GameObject obj = new GameObject("AnalyticsIntegration");
				m_Instance = obj.AddComponent<UnityAnalyticsIntegration>();
				Object.DontDestroyOnLoad(obj);
			}
			return m_Instance;
		}
	}
}
