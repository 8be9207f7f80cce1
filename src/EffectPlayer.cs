/*
 * Mirrors BGMPlayer with its own hidden, persistent GameObject and AudioSource, so sound effects
 * play on a source separate from the music.
 */
using UnityEngine;

public class EffectPlayer : MonoBehaviour {
	private static AudioSource _source = null;
	private static EffectPlayer _instance = null;
	
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	private void OnDestroy ()
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	public static EffectPlayer GetInstance()
	{
		if (_instance == null) {
			GameObject go = new GameObject ();
			DontDestroyOnLoad(go);
			_instance = go.AddComponent <EffectPlayer>();
            _source = go.AddComponent <AudioSource>();
			go.name = _instance.GetType ().Name;
			go.hideFlags = HideFlags.HideInHierarchy;	
		}
		return _instance;
	}

	/// <summary>
	/// Calling GetInstance first ensures _source has been created before it is returned.
	/// </summary>
	public static AudioSource GetAudioSource()
	{
		if (_instance == null) {
			GetInstance();
		}
		return _source;
	}
}
