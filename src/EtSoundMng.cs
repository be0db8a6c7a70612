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

	public void PlayBGM( AudioClip clip )
	{
		if( m_kBGM == null || clip == null )
			return;
		m_kBGM.clip = clip;
		m_kBGM.volume = bgmVolume;
		m_kBGM.Play();
	}

	// Plays an effect at a place of the world; fVolume is a share of the effect volume.
	public void PlaySound( AudioClip clip, Vector3 vPos, float fVolume )
	{
		if( clip == null )
			return;
		GameObject go = new GameObject( "Sound_" + clip.name );
		go.transform.position = vPos;
		Play( go, clip, fVolume, 1f, 0f, false );
	}

	// Plays an effect heard the same everywhere (the screens' sounds), after fDelay seconds; a
	// looping one plays until its object is destroyed.
	public void PlaySound2D( AudioClip clip, float fVolume = 1f, float fPitch = 1f, float fDelay = 0f, bool bLoop = false )
	{
		if( clip == null || m_goRoot == null )
			return;
		GameObject go = new GameObject( "Sound2D_" + clip.name );
		go.transform.parent = m_goRoot.transform;
		Play( go, clip, fVolume, fPitch, fDelay, bLoop );
	}

	private void Play( GameObject go, AudioClip clip, float fVolume, float fPitch, float fDelay, bool bLoop )
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = effectVolume * fVolume;
		source.pitch = fPitch;
		source.loop = bLoop;
		source.Play( (ulong)( fDelay * 44100f ) );
		if( !bLoop )
			Destroy( go, fDelay + Mathf.Max( clip.length, 0.1f ) );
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
