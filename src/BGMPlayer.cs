/*
 * Lazily builds one hidden GameObject that lives across scene loads and carries this component and
 * an AudioSource. SoundManager plays background music through that source.
 */
using UnityEngine;

public class BGMPlayer : MonoBehaviour {
	private static AudioSource _source = null;
	private string bgmName = string.Empty; 
	private static BGMPlayer _instance = null;

    /// <summary>
    /// SoundManager.PlayBgmMsg compares a requested clip name with this value and ignores a request
    /// that matches it.
    /// </summary>
    public string BgmName
    {
        get { return bgmName; }
        set { bgmName = value; }
    }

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
	
	/// <summary>
	/// The first call creates the object, both components and the shared static source together.
	/// Later calls return the cached instance.
	/// </summary>
	public static BGMPlayer GetInstance()
	{
		if (_instance == null) {
			GameObject go = new GameObject ();
			DontDestroyOnLoad(go);
			_instance = go.AddComponent <BGMPlayer>();
            _source = go.AddComponent <AudioSource>();
			go.name = _instance.GetType ().Name;
			go.hideFlags = HideFlags.HideInHierarchy;	
		}
		return _instance;
	}

	/// <summary>
	/// _source is assigned only inside GetInstance, so calling it first keeps this from returning
	/// null.
	/// </summary>
	public static AudioSource GetAudioSource()
	{
		if (_instance == null) {
			GetInstance();
		}
		return _source;
	}
}
