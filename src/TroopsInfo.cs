/*
 * Holds the march shown by this object and mirrors its id and owner into inspector fields.
 */
using UnityEngine;

public class TroopsInfo:MonoBehaviour
{
	public MarchViewControler troopsView;
    private DB.MarchData _marchData;
    [SerializeField]
    public long marchIdShowed = -1;
    [SerializeField]
    public long ownerIdShowed = -1;
    public DB.MarchData marchData
    {
        get
        {
            return _marchData;
        }
        set
        {
            _marchData = value;
            if (_marchData != null)
            {
                marchIdShowed = _marchData.marchId;
                ownerIdShowed = _marchData.ownerUid;
            }
            else
            {
                // Clearing writes 0, whereas the initial -1 means no march has ever been set.
                marchIdShowed = 0;
                ownerIdShowed = 0;
            }
        }
    }
    public void Dispose()
    {
        marchData = null;
    }
}
