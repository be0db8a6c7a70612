using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects at the volumes of the settings. The music plays on a
/// source of its own that lives across scenes; effects in new objects get the effect volume.
/// </summary>
public class EtSoundMng : Singleton<EtSoundMng>
{
	public float bgmVolume = 1f;
	public float effectVolume = 1f;

	private GameObject m_goRoot;
	private AudioSource m_kBGM;

	private EtSoundMng()
	{
	}

	public void Initialize()
	{
		if( m_goRoot != null )
			return;
		m_goRoot = new GameObject( "EtSoundMng" );
		DontDestroyOnLoad( m_goRoot );
		m_kBGM = m_goRoot.AddComponent<AudioSource>();
		m_kBGM.loop = true;
	}

	public void Uninitialize()
	{
		if( m_goRoot != null )
			Destroy( m_goRoot );
		m_goRoot = null;
		m_kBGM = null;
	}

	public void Process()
	{
		if( m_kBGM != null )
			m_kBGM.volume = bgmVolume;
	}

	public void StopBGM()
	{
		if( m_kBGM != null )
			m_kBGM.Stop();
	}

	// A copied prefab's sound sources play at the effect volume.
	public void CheckPlayPrefab( GameObject go )
	{
		foreach( AudioSource source in go.GetComponentsInChildren<AudioSource>( true ) )
			source.volume = effectVolume;
	}
}
