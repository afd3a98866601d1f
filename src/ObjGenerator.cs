/*
 * At random intervals, spawns a random number of random prefabs at uniformly random points inside
 * this object's BoxCollider world bounds. Each spawned object is parented under ObjParent when one
 * is set.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("NorvaDex/Assist/ObjGenerator")]
[RequireComponent(typeof(BoxCollider))]
public class ObjGenerator : MonoBehaviour {
    public List<GameObject> Prefebs = new List<GameObject>();
	public Vector2 RandomNumRange;
	public Vector2 IntervalTimeRange;
	public Transform ObjParent;
	
	private float _lastTime;
	private float _deltaTime;
	
	void Start () {
		_lastTime = Time.realtimeSinceStartup;
		// The first batch waits one random interval after Start.
		_deltaTime =  Random.Range(IntervalTimeRange.x, IntervalTimeRange.y);
	}
	
	void FixedUpdate () {
		// Timing uses real time since startup rather than scaled game time.
		if (Time.realtimeSinceStartup - _lastTime	> _deltaTime) {
			_lastTime = Time.realtimeSinceStartup;
			_deltaTime = Random.Range(IntervalTimeRange.x, IntervalTimeRange.y);
			
			// The float range is truncated, so (1, 4) yields 1 to 3 and gives 4 only on an exact
			// upper draw; zero or negative counts spawn nothing.
			int createNum = (int)Random.Range(RandomNumRange.x, RandomNumRange.y);
			GameObject go;
			
			Bounds _colliderBounds =  transform.GetComponent<BoxCollider>().bounds;
			
			Vector3 _tempPos = Vector3.zero;
				
			while (createNum-- > 0)
			{
				// The integer Random.Range excludes its upper bound, so every index of Prefebs can
				// be picked.
				go = (GameObject)Instantiate( Prefebs[ Random.Range(0, Prefebs.Count) ] );
				
				_tempPos.x = Random.Range(_colliderBounds.min.x, _colliderBounds.max.x);
				_tempPos.y = Random.Range(_colliderBounds.min.y, _colliderBounds.max.y);
				_tempPos.z = Random.Range(_colliderBounds.min.z, _colliderBounds.max.z);
					
				go.transform.position = _tempPos ;
				
				if (ObjParent != null) {
					go.transform.parent = ObjParent;
				}
			}
		}
	}
}
