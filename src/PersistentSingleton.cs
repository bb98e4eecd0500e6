using UnityEngine;

/// <summary>
/// Keeps the first instance across scene loads: later copies destroy their whole GameObject in
/// Awake. Instance finds an existing one or creates one on first use.
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T:Component 
{

	private static T _instance;

	public static T Instance {
		get {
			if (_instance==null) {
				CorgiTools.DebugLogTime( "instance is null 1");
				_instance=FindObjectOfType<T>();
				if (_instance==null)
				{
					CorgiTools.DebugLogTime( "create a new instance");
					GameObject obj=new GameObject();
					_instance=obj.AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// On awake, we initialize our instance. Make sure to call base.Awake() in override if you need awake.
	/// </summary>
	public virtual void Awake () 
	{
		if (_instance==null)
		{
			CorgiTools.DebugLogTime( "awake instance is null " );
			//If I am the first instance, make me the Singleton
			_instance=this as T;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			if (this!=_instance)
			{
				CorgiTools.DebugLogTime( "DESTROY " + gameObject);
				Destroy(this.gameObject);
			}
		}
	}
	
}
