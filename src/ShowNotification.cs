using System.Collections.Generic;
using UnityEngine;

// The notice ticker: notices from RecvNotify / RecvNotifyRenewal are queued and shown one after another
// in its label, each for SHOW_TIME seconds. Created on first access and kept across scene loads.
public class ShowNotification : MonoBehaviour {
	const float SHOW_TIME = 5f;

	static ShowNotification m_Instance = null;

	readonly Queue<string> _queue = new Queue<string>();
	readonly List<long> _shownIdx = new List<long>();
	UILabel _label;
	float _time = 0f;

	public static ShowNotification Instance {
		get {
			if (null == m_Instance) {
				GameObject obj = new GameObject("ShowNotification");
				m_Instance = obj.AddComponent<ShowNotification>();
				DontDestroyOnLoad(obj);
			}
			return m_Instance;
		}
	}

	void Awake() {
		_label = gameObject.AddComponent<UILabel>();
		_label.text = string.Empty;
	}

	// A scheduled notice is shown once per index, and only while the server marks it running.
	public void AddNotification(CNotice notice) {
		if (null == notice || !notice.m_bIsRun || _shownIdx.Contains(notice.m_lIdx))
			return;
		_shownIdx.Add(notice.m_lIdx);
		AddNotification(notice.m_strNotice);
	}

	public void AddNotification(string notice) {
		if (!string.IsNullOrEmpty(notice))
			_queue.Enqueue(notice);
	}

	public void Clear() {
		_queue.Clear();
		_shownIdx.Clear();
		_label.text = string.Empty;
		_time = 0f;
	}

	void Update() {
		if (0f < _time) {
			_time -= Time.deltaTime;
			if (0f < _time)
				return;
			_label.text = string.Empty;
		}
		if (0 < _queue.Count) {
			_label.text = _queue.Dequeue();
			_time = SHOW_TIME;
		}
	}
}
