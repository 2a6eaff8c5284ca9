/*
 * Moves this object to follow another while a status object is hidden. On each Oscillator update,
 * if the status object is inactive, this object takes posDependenceObj's local position. When the
 * status object is active, it returns to its original position or, if the dependence has its own
 * setter, to that setter's previous position. PrevObjPosition exposes the position held before the
 * last move, with zero meaning none, so setters can be chained.
 */
using UnityEngine;

public class PositionAutoSetter : MonoBehaviour
{
    public GameObject posDependenceObj;
    public GameObject statusDependenceObj;

    private Vector3        _originObjPosition;
    private Vector3        _prevObjPosition;
    private PositionAutoSetter     _autoSetter;

    public Vector3 PrevObjPosition { get { return _prevObjPosition; } }

    private void Start()
    {
        // With either reference missing, the object never subscribes and stays where it is.
        if (posDependenceObj == null || statusDependenceObj == null)
        {
            return;
        }

        // Removing before adding keeps a single subscription for this handler.
        Oscillator.Instance.updateEvent -= OnTimeUpdateHandler;
        Oscillator.Instance.updateEvent += OnTimeUpdateHandler;

        _originObjPosition = this.transform.localPosition;
        _autoSetter = posDependenceObj.GetComponent<PositionAutoSetter>();
    }

    private void OnDestroy()
    {
        if (Oscillator.IsAvailable)
        {
            Oscillator.Instance.updateEvent -= OnTimeUpdateHandler;
        }
    }

    private void OnTimeUpdateHandler(double time)
    {
        UpdateObjPosition();
    }

    private void UpdateObjPosition()
    {
        // Nothing moves while the parent is hidden in the hierarchy.
        if (posDependenceObj == null || statusDependenceObj == null || !this.transform.parent.gameObject.activeInHierarchy)
        {
            return;
        }
        if (!statusDependenceObj.activeInHierarchy)
        {
            SetCurrentPosition(posDependenceObj.transform.localPosition);
        }
        else if (_autoSetter != null)
        {
            // Vector3.zero means the chained setter has no previous position, so this object goes
            // back to its origin.
            SetCurrentPosition(_autoSetter.PrevObjPosition != Vector3.zero ? _autoSetter.PrevObjPosition : _originObjPosition);
        }
        else
        {
            SetCurrentPosition(_originObjPosition);
        }
    }

    private void SetCurrentPosition(Vector3 position)
    {
        // Example: moving from origin (10,0,0) to (50,0,0) stores (10,0,0); moving back stores
        // (50,0,0), and the next tick, already at origin, sets it to zero.
        if (position == _originObjPosition)
        {
            _prevObjPosition = Vector3.zero;
        }
        // An unchanged position leaves both the transform and the stored previous position as they
        // are.
        if (this.transform == null || position == this.transform.localPosition)
        {
            return;
        }
        _prevObjPosition = this.transform.localPosition;
        this.transform.localPosition = position;
    }
}
