/*
 * Immutable pair of a 2D point and a time value, both set at construction.
 */
using UnityEngine;

public class TimePoint {

    private Vector2 point;
    private float time;
	
	public TimePoint(Vector2 point, float time) {
		this.point = point;
        this.time = time;
	}
	
	public Vector2 Point {
        get { return point; }
	}

    public float Time {
        get { return time; }
    }

}
