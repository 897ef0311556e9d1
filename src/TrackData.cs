using UnityEngine;

/// <summary>
/// The object's projection onto the track, which runs along the track's forward through its
/// position; off the track when there is none.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Neverending/TrackData")]
public class TrackData : MonoBehaviour
{
	public bool IsOnToken { get; protected set; }
	public Vector3 TokenPosition { get; protected set; }
	public Vector3 TokenTangent { get; protected set; }

	public void ForceUpdate()
	{
		StrawberryTrack track = StrawberryTrack.Instance;
		if (null == track)
		{
			IsOnToken = false;
			return;
		}

		Transform trackTransform = track.transform;
		Vector3 origin = trackTransform.position;
		Vector3 forward = trackTransform.forward;
		Vector3 point = origin + forward * Vector3.Dot(transform.position - origin, forward);
		point.y = origin.y;

		TokenPosition = point;
		TokenTangent = forward;
		IsOnToken = true;
	}

	private void Update()
	{
		ForceUpdate();
	}
}
