using UnityEngine;

/// <summary>
/// Keeps the newest instance. In Awake, any other instance with an earlier InitializationTime is
/// destroyed, so a fresh scene copy replaces one carried over from an earlier scene.
/// </summary>
public class PersistentHumbleSingleton<T> : MonoBehaviour where T:Component 
{

	private static T _instance;
	public float InitializationTime;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T> ();
				if (_instance == null) 
				{
					// The fallback object is hidden and never saved with the scene.
					GameObject obj = new GameObject ();
					obj.hideFlags = HideFlags.HideAndDontSave;
					_instance = obj.AddComponent<T>();
				}
		}
			return _instance;
	}
	}
    public virtual void Awake()
	{
        // we set the current time
		InitializationTime=Time.time;

        // we make sure we're not destroyed on load
		DontDestroyOnLoad(gameObject);

        // we check for existing objects of this type
		T[] check = FindObjectsOfType<T>();
        // we process each match
		foreach(T searched in check)
		{
            // if we match this instance but don't have the earliest creation date, we get destroyed
			if((searched!=this)&&(searched.GetComponent<PersistentHumbleSingleton<T>>().InitializationTime<InitializationTime))
			{
				Destroy(searched.gameObject);
			}
		}
        // we reaffect the instance when none is held or the held one is older and so destroyed
		if(_instance==null||_instance.GetComponent<PersistentHumbleSingleton<T>>().InitializationTime<InitializationTime)
		{
			_instance=this as T;
		}
	}
}
