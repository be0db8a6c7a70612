// Stand-in for the MouseOrbit camera script (Unity Standard Assets): the camera component that
// ItemEquipFrame finds on the main camera. While it has a target it turns around it with the mouse
// ("Mouse X" turns, "Mouse Y" tilts within limits) and keeps `distance` away from it, looking at it.
using UnityEngine;

public class MouseOrbit : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;

	// Degrees turned per unit of mouse axis, and the tilt limits in degrees.
	private float m_fXSpeed = 5.0f;
	private float m_fYSpeed = 2.4f;
	private float m_fYMinLimit = -20.0f;
	private float m_fYMaxLimit = 80.0f;

	private float m_fX = 0.0f;
	private float m_fY = 0.0f;

	void Start()
	{
		// The orbit starts from the way the camera already faces.
		Vector3 angles = transform.eulerAngles;
		m_fX = angles.y;
		m_fY = ClampAngle(angles.x, m_fYMinLimit, m_fYMaxLimit);
	}

	/// <summary>
	/// Runs after the targets have moved in Update, so the camera follows where they are this frame.
	/// With no target the camera stays where it is.
	/// </summary>
	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}

		m_fX += Input.GetAxis("Mouse X") * m_fXSpeed;
		m_fY -= Input.GetAxis("Mouse Y") * m_fYSpeed;
		m_fY = ClampAngle(m_fY, m_fYMinLimit, m_fYMaxLimit);

		Quaternion rotation = Quaternion.Euler(m_fY, m_fX, 0.0f);
		Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

		transform.rotation = rotation;
		transform.position = position;
	}

	/// <summary>
	/// Brings the angle into -180..180 first, so 350 reads as -10 rather than clamping to the top.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max)
	{
		angle %= 360.0f;
		if (angle > 180.0f)
		{
			angle -= 360.0f;
		}
		else if (angle < -180.0f)
		{
			angle += 360.0f;
		}

		return Mathf.Clamp(angle, min, max);
	}
}
