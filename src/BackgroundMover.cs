/*
 * Scrolls a background piece at a speed randomised on each enable, either along world left or
 * along local negative z.
 */
using UnityEngine;

public class BackgroundMover : MonoBehaviour 
{
    [SerializeField]
    private bool _Z;

    [SerializeField]
    private bool _AlwaysMove;

	[SerializeField]
	private float _Speed = 1;

    private Transform _Transform;

    [SerializeField]
    private Vector2 _Spd = new Vector2(0,1);

	[SerializeField]
	private Vector2 _YPos = new Vector2(0, 0);

	[SerializeField]
	private Vector2 _XPos = new Vector2(0, 0);

    private void Awake()
    {
        _Transform = transform;
    }

	private void OnEnable()
	{
		// _Spd, _XPos and _YPos are each min/max ranges. The z position is left unchanged.
		_Speed = UnityEngine.Random.Range(_Spd.x, _Spd.y);
		_Transform.position = new Vector3(UnityEngine.Random.Range(_XPos.x, _XPos.y), UnityEngine.Random.Range(_YPos.x, _YPos.y), _Transform.position.z);
	}

	// Update is called once per frame
	void Update ()
    {
        // Outside the InGame state, pieces move only when _AlwaysMove is set.
        if (!_AlwaysMove && MenuManager.instance._CurrentState != GameState.InGame)
            return;

        if(!_Z)
            _Transform.Translate(Vector3.left * Time.deltaTime * _Speed);
        else
        {
            _Transform.localPosition -= new Vector3(0,0,Time.deltaTime * _Speed);
        }
	}
}
