using UnityEngine;

// Element of a MissionStep list: fake markers among which the player must choose.
[System.Serializable]
public class MissionStepFakeMarkers
{
    public GameObject _fakeMarkerPrefab;
    public Transform[] _positionFakeMarkers = new Transform[0];
}
