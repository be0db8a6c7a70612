using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camera modes of the game (the player's camera, the farm's, the gacha's...): each is a
/// component that says where the main camera stands and what it looks at; one of them is active at
/// a time and leads the main camera there, at once or moving over the time given.
/// </summary>
public class DnCamera : MonoBehaviour
{
	// How the main camera gets to the new mode's place.
	public enum ActiveCameraEffect
	{
		MovePosition,
	}

	private static List<DnCamera> s_listCamera = new List<DnCamera>();
	private static DnCamera s_kActiveCamera;

	// Where the main camera stands and what it looks at, in this object's space.
	public Vector3 cameraOffset = new Vector3( 0f, 5f, -8f );
	public Vector3 lookAtOffset = Vector3.zero;

	private Vector3 m_vMoveFrom;
	private Quaternion m_qMoveFrom;
	private float m_fMoveTime;
	private float m_fMoveElapsed;

	// The mode that leads the main camera now, or null.
	public static DnCamera ActiveCamera
	{
		get { return s_kActiveCamera; }
	}

	public static bool IsActive<T>() where T : DnCamera
	{
		return s_kActiveCamera != null && s_kActiveCamera is T;
	}

	public static T FindCamera<T>() where T : DnCamera
	{
		return (T)FindCamera( typeof(T) );
	}

	private static DnCamera FindCamera( Type type )
	{
		s_listCamera.RemoveAll( camera => camera == null );
		foreach( DnCamera camera in s_listCamera )
		{
			if( camera.GetType() == type )
				return camera;
		}
		return null;
	}

	public static T SetActive<T>( ActiveCameraEffect eEffect, float fTime = 0f ) where T : DnCamera
	{
		return (T)SetActive( typeof(T), null, eEffect, fTime );
	}

	// Makes the mode of the type the active one; when the scene has none, it is made on goOwner
	// (the local actor for the player's camera, else the main camera).
	public static DnCamera SetActive( Type type, GameObject goOwner, ActiveCameraEffect eEffect, float fTime )
	{
		DnCamera kCamera = FindCamera( type );
		if( kCamera == null )
		{
			if( goOwner == null )
			{
				if( type == typeof(DnPlayerCamera) && DnActor.s_LocalActor != null )
					goOwner = DnActor.s_LocalActor.gameObject;
				else if( Camera.main != null )
					goOwner = Camera.main.gameObject;
				else
					goOwner = new GameObject( type.Name );
			}
			kCamera = (DnCamera)goOwner.AddComponent( type );
		}

		if( s_kActiveCamera != null && s_kActiveCamera != kCamera )
			s_kActiveCamera.OnDeactivate();
		s_kActiveCamera = kCamera;
		kCamera.enabled = true;
		kCamera.OnActivate( eEffect, fTime );
		return kCamera;
	}

	protected virtual void Awake()
	{
		s_listCamera.Add( this );
	}

	protected virtual void OnDestroy()
	{
		s_listCamera.Remove( this );
		if( s_kActiveCamera == this )
			s_kActiveCamera = null;
	}

	protected virtual void OnActivate( ActiveCameraEffect eEffect, float fTime )
	{
		Camera kMain = Camera.main;
		m_fMoveTime = fTime;
		m_fMoveElapsed = 0f;
		if( kMain != null )
		{
			m_vMoveFrom = kMain.transform.position;
			m_qMoveFrom = kMain.transform.rotation;
		}
		if( fTime <= 0f )
			Arrive();
	}

	protected virtual void OnDeactivate()
	{
	}

	// The point the camera looks at. A mode that sits on the main camera itself keeps the camera
	// where it is.
	protected virtual Vector3 GetLookAt()
	{
		if( IsOnMainCamera() )
			return transform.position + transform.forward;
		return transform.position + transform.rotation * lookAtOffset;
	}

	protected virtual Vector3 GetEyePosition()
	{
		if( IsOnMainCamera() )
			return transform.position;
		return transform.position + transform.rotation * cameraOffset;
	}

	private bool IsOnMainCamera()
	{
		return Camera.main != null && Camera.main.gameObject == gameObject;
	}

	// The main camera has reached the mode's place.
	protected virtual void Arrive()
	{
		m_fMoveTime = 0f;
	}

	protected virtual void LateUpdate()
	{
		if( s_kActiveCamera != this )
			return;
		Camera kMain = Camera.main;
		if( kMain == null )
			return;

		Vector3 vEye = GetEyePosition();
		Quaternion qLook = Quaternion.LookRotation( GetLookAt() - vEye );
		if( m_fMoveTime > 0f )
		{
			m_fMoveElapsed += Time.deltaTime;
			float t = Mathf.Clamp01( m_fMoveElapsed / m_fMoveTime );
			kMain.transform.position = Vector3.Lerp( m_vMoveFrom, vEye, t );
			kMain.transform.rotation = Quaternion.Slerp( m_qMoveFrom, qLook, t );
			if( t >= 1f )
				Arrive();
			return;
		}
		kMain.transform.position = vEye;
		kMain.transform.rotation = qLook;
	}
}
