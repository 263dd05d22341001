/*
 * A scene marker that animals move to. It turns its transform into a move position, a yaw and an
 * orientation flag, optionally stopping short of the marker by a fixed offset along the approach
 * line.
 */
using UnityEngine;

public class AnimalTarget : MonoBehaviour
{
	[SerializeField] protected string editorID;
	[SerializeField] protected AnimalTargetType __type;
	[SerializeField] protected float offset;
	[SerializeField] protected bool ignoreOrientation = true;

	public AnimalTargetType type { get { return __type; } }
	public float rotation { get { return this.transform.eulerAngles.y; } }
	public bool freeOrientation { get { return !ignoreOrientation; } }

	public MoveData GetMoveData(Vector3 _startPos)
	{
		MoveData data = new MoveData();
		// Example: the marker is at (10,0,0), the start is at the origin and the offset is 2. The
		// direction is (1,0,0), so the position is (8,0,0), and GetDistance gives 8. If the start
		// equals the marker, the normalized vector is zero and the marker position is used.
		if (offset != 0.0f)
		{
			Vector3 dir = (this.transform.position - _startPos).normalized;
			data.pos = this.transform.position - (dir * offset);
		}
		else
		{
			data.pos = this.transform.position;
		}

		data.rot = this.transform.eulerAngles.y;
		data.ignoreOrientation = this.ignoreOrientation;
		return data;
	}

	public float GetDistance(Vector3 _startPos)
	{
		Vector3 delta = this.transform.position - _startPos;
		if (offset != 0.0f)
		{
			return (delta - (delta.normalized * offset)).magnitude;
		}
		return delta.magnitude;
	}
}
