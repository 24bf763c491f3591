using UnityEngine;

/// <summary>
/// Camera shake, on the MainCamera object. Shake(decay, intensity) offsets the camera by up to
/// intensity on x and y each frame, the intensity dropping by decay per frame, then puts it back.
/// The offset is added on top of the position, so a follow script can keep moving the camera.
/// </summary>
public class AgitarCamara : MonoBehaviour
{
	private float _decay;
	private float _intensity;
	private Vector3 _restPosition;
	private Vector3 _shakenPosition;
	private bool _shaken;

	public void Shake(float decay, float intensity)
	{
		_decay = decay;
		_intensity = intensity;
	}

	void LateUpdate()
	{
		// The last offset is taken back, on top of any move another script made since.
		if (_shaken)
		{
			transform.position = transform.position == _shakenPosition ? _restPosition : transform.position - _shakenPosition + _restPosition;
		}
		_shaken = false;
		// A decay of zero or less would never end, so the shake stops after this frame.
		if (_intensity > 0)
		{
			_restPosition = transform.position;
			transform.position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * _intensity;
			_shakenPosition = transform.position;
			_shaken = true;
			_intensity = _decay > 0 ? _intensity - _decay : 0;
		}
	}
}
