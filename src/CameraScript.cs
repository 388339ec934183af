using UnityEngine;

/// <summary>
/// The follow camera on the main camera. It keeps behind target (the car) at the offset of the
/// current view, turned with the car's heading, and looks at the car. ChangeCamera (the camera
/// button, or the "Camera Mode" input) steps through the views; the camera axes turn the view
/// around the car and "Camera Pos" puts it back behind; holding the look-back input views the car
/// from the front. Start is public so that a new target is taken up at once. Other scripts turn it
/// off (enabled) while they hold the camera at a fixed shot.
/// </summary>
public class CameraScript : MonoBehaviour
{
	public static CameraScript Instatnce;

	public Transform target;

	/// <summary>
	/// Offsets from the car in its heading frame: x right, y up, z forward.
	/// </summary>
	public Vector3[] views = new Vector3[] { new Vector3(0, 3, -8), new Vector3(0, 5, -14), new Vector3(0, 2, -5) };
	/// <summary>
	/// Height above the car's origin that the camera looks at.
	/// </summary>
	public float lookHeight = 1;
	public float fieldOfView = 60;
	/// <summary>
	/// Degrees per second that a full camera axis turns the view.
	/// </summary>
	public float orbitSpeed = 90;

	int _view;
	float _orbitYaw;
	float _orbitPitch;
	Camera _camera;

	void Awake()
	{
		Instatnce = this;
	}

	public void Start()
	{
		_camera = GetComponent<Camera>();
		_orbitYaw = 0;
		_orbitPitch = 0;

		if (target)
			Follow();
	}

	void LateUpdate()
	{
		if (!target)
			return;

		if (Input.GetButtonDown(ControlScript.changeCamModeButtonStatic))
			ChangeCamera();

		if (Input.GetButtonDown(ControlScript.changeCamPosButtonStatic))
		{
			_orbitYaw = 0;
			_orbitPitch = 0;
		}

		_orbitYaw += Input.GetAxis(ControlScript.camAxisXStatic) * orbitSpeed * Time.deltaTime;
		_orbitPitch = Mathf.Clamp(_orbitPitch + Input.GetAxis(ControlScript.camAxisYStatic) * orbitSpeed * Time.deltaTime, -30, 60);

		Follow();
	}

	/// <summary>
	/// Moves on to the next view, after the last one back to the first.
	/// </summary>
	public void ChangeCamera()
	{
		_view = (_view + 1) % views.Length;
	}

	void Follow()
	{
		Vector3 offset = views[_view];

		if (Input.GetButton(ControlScript.lookBackButtonStatic))
			offset.z = -offset.z;

		Quaternion heading = Quaternion.Euler(_orbitPitch, target.eulerAngles.y + _orbitYaw, 0);

		transform.position = target.position + heading * offset;
		transform.LookAt(target.position + Vector3.up * lookHeight);

		// A fixed shot (CoinDropCamera) may have widened the view; following puts it back.
		if (_camera)
			_camera.fieldOfView = fieldOfView;
	}
}
