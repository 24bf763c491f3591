/*
 * Moves a rigidbody back and forth along one axis through a loop of coroutines. Each cycle is a
 * pause at zero velocity, then a run at maxSpeed until the body is distanceToTravel from where the
 * run began, then a heading flip and another pause. Horizontal heading takes priority: vertical
 * motion is used only when the horizontal heading is HeadingZero. If both headings are zero at
 * Start, nothing moves. The heading enum's numeric value, cast to int, multiplies maxSpeed to give
 * the velocity.
 */
using UnityEngine;
using System.Collections;

public class HazzardTravelingFireBall : MonoBehaviour 
{
    public float maxSpeed;
    public HeadingState startingHorizontalHeading;
    public UpDownState startingVerticalHeading;
    public float distanceToTravel;
    public float secondsPauseOnLimit;
    public float secondsAcc_Dec;

    private Rigidbody _rBody;
    private bool _traveling;
    private float _currentSeconsPause;
    private HeadingState _currentHorizontalHeading;
    private UpDownState _currentVerticalHeading;
    private Vector3 _velocity;
    private float _currentTraveledDistance;
    private float _startingPoint;
   
	// Use this for initialization
	void Start () 
    {
        _rBody = GetComponent<Rigidbody>();
        _currentHorizontalHeading = startingHorizontalHeading;
        _currentVerticalHeading = startingVerticalHeading;

        if (_currentHorizontalHeading != HeadingState.HeadingZero || _currentVerticalHeading != UpDownState.ZERO)
        {
            StartCoroutine("process_pause");        
        }
	}

    IEnumerator process_pause()
    {
        _currentSeconsPause = 0;
        // Zeroing the whole vector clears the other axis too, so each run starts from rest.
        _velocity = Vector3.zero;
        _rBody.velocity = _velocity;

        while (true)
        {
            if (_currentSeconsPause >= secondsPauseOnLimit)
            {
                break;
            }

            yield return new WaitForFixedUpdate();

            _currentSeconsPause += Time.fixedDeltaTime;
        }

        if (_currentHorizontalHeading != HeadingState.HeadingZero)
        {
            StartCoroutine("process_horizontalMovement");
        }
        else if (_currentVerticalHeading != UpDownState.ZERO)
        {
            StartCoroutine("process_verticalMovement");
        }
    }

    IEnumerator process_horizontalMovement()
    {
        _currentTraveledDistance = 0;
        _startingPoint = transform.position.x;
        _velocity.x = maxSpeed * (int)_currentHorizontalHeading;

        while (true)
        {
            if (_currentTraveledDistance >= distanceToTravel)
            {
                break;
            }
            
            yield return new WaitForFixedUpdate();

            // The velocity is set again on every fixed step during the run.
            _rBody.velocity = _velocity;
            // Distance counts in either direction from the start. For example, distanceToTravel 4
            // with a speed of 2 ends after about 2 seconds of fixed steps.
            _currentTraveledDistance = Mathf.Abs(_startingPoint - transform.position.x);
        }

        // Reverse the heading for the next run after the pause.
        if (_currentHorizontalHeading == HeadingState.HeadingLeft)
        {
            _currentHorizontalHeading = HeadingState.HeadingRight;
        }
        else
        {
            _currentHorizontalHeading = HeadingState.HeadingLeft;
        }

        StartCoroutine("process_pause");
    }

    IEnumerator process_verticalMovement()
    {
        _currentTraveledDistance = 0;
        _startingPoint = transform.position.y;
        _velocity.y = maxSpeed * (int)_currentVerticalHeading;

        while (true)
        {
            if (_currentTraveledDistance >= distanceToTravel)
            {
                break;
            }

            yield return new WaitForFixedUpdate();

            _rBody.velocity = _velocity;
            _currentTraveledDistance = Mathf.Abs(_startingPoint - transform.position.y);

        }

        // Reverse the vertical heading for the next run after the pause.
        if (_currentVerticalHeading == UpDownState.DOWN)
        {
            _currentVerticalHeading = UpDownState.UP;
        }
        else
        {
            _currentVerticalHeading = UpDownState.DOWN;
        }

        StartCoroutine("process_pause");
    }

}
