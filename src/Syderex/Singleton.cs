namespace Syderex {
	/// <summary>
	/// One lazily made instance of T, shared by every caller. Usable as a base class (class L10n : Singleton&lt;L10n&gt;).
	/// </summary>
	public class Singleton<T> where T : class, new() {
		static readonly System.Lazy<T> instance = new System.Lazy<T>(() => new T());

		public static T Instance { get { return instance.Value; } }
	}
}
