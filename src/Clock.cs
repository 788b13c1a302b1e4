using UnityEngine;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Game time: asks the time server at ServerAddress for the Unix time, then adds the real time that
/// passed since the answer. Events are raised on the main thread, from Update.
/// </summary>
public class Clock : MonoBehaviour
{
	public delegate void OnSyncCompletedHandler();
	public delegate void OnSyncErrorHandler();
	public delegate void OnTikTokHandler();
	public event OnSyncCompletedHandler OnSyncCompleted;
	public event OnSyncErrorHandler OnSyncError;
	public event OnTikTokHandler OnTikTok;	// once a second

	public static string ServerAddress = "http://127.0.0.1:8642/";
	static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(5), DefaultRequestHeaders = { ConnectionClose = true } };	// a new connection each sync: a kept-alive one may be closed by the server as it is reused

	private Task<double> request;	// the sync in flight
	private double serverTime;
	private float syncedAt;
	private float nextTick;

	public bool Synced { get; private set; }

	/// <summary>
	/// Seconds since 1970, valid once Synced.
	/// </summary>
	public double TimeStamp { get { return serverTime + (Time.realtimeSinceStartup - syncedAt); } }

	void Start() {
		ForceSync();
	}

	void Update() {
		if (request != null && request.IsCompleted) {
			Task<double> done = request;
			request = null;
			if (done.IsCompletedSuccessfully) {
				serverTime = done.Result;
				syncedAt = Time.realtimeSinceStartup;
				Synced = true;
				if (OnSyncCompleted != null) OnSyncCompleted();
			} else {
				Debug.LogWarning("Clock sync failed: " + done.Exception.GetBaseException().Message);
				if (OnSyncError != null) OnSyncError();
			}
		}
		if (Time.time >= nextTick) {
			nextTick = Time.time + 1.0f;
			if (OnTikTok != null) OnTikTok();
		}
	}

	/// <summary>
	/// Asks the server again, unless a request is already on its way.
	/// </summary>
	public void ForceSync() {
		if (request == null) {
			string address = ServerAddress;
			request = Task.Run(async () => double.Parse(await client.GetStringAsync(address), CultureInfo.InvariantCulture));
		}
	}
}
