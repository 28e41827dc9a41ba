/*
 * Moves this object through way points sampled from a quadratic Bezier curve that bows to one side
 * of the straight path to a target. BezierMoveTo builds the curve: its control point lies on the
 * perpendicular bisector of start and end, at least coef times their distance from the midpoint,
 * on the side set by normalDirrection. Update then steps toward each way point in turn at Speed
 * units per second, optionally raising Speed each frame, and after the last point stops, calls
 * OnFinish and may destroy the object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BezierMover : MonoBehaviour
{
	/// <summary>
	/// Curve samples after the start point, ending exactly at the target.
	/// </summary>
	private List<Vector3> _wayPoints;
	/// <summary>
	/// Index of the way point to aim at once the current target is reached.
	/// </summary>
	private int _curPoint;
	private Vector3 _targetPoint;
    
	public bool IsLocal;
	public float Dx;

	public float Speed{get;set;}
	public float Acceleration{get;set;}
	public bool IsMove{get;set;}
	public bool IsAccelerate{get;set;}
	public Action OnFinish{get;set;}

	public bool DestroyOnEnd{get;set;}

	void Awake()
	{
		IsMove = false;
		Speed = 0f;
		Acceleration = 0f;
		_curPoint = 1;
		DestroyOnEnd = false;
		IsAccelerate = false;
		_targetPoint = new Vector3();
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		if(IsMove)
		{
            if (IsAccelerate)
            {
                // Acceleration is added once per frame, not scaled by time, so the speed gain
                // depends on frame rate.
                Speed += Acceleration;
            }

			if(IsLocal)
			{
				if(gameObject.transform.localPosition != _targetPoint)
				{
					gameObject.transform.localPosition = Vector3.MoveTowards (gameObject.transform.localPosition,_targetPoint,Speed * Time.deltaTime);
				}
				else if(_curPoint < _wayPoints.Count)
				{
					// On reaching a way point, aim at the next and move toward it in the same
					// frame, so no frame is spent standing still.
					_targetPoint = _wayPoints[_curPoint];
					gameObject.transform.localPosition = Vector3.MoveTowards (gameObject.transform.localPosition,_targetPoint,Speed * Time.deltaTime);
					_curPoint++;
				}
				else
				{
					// Past the last way point: stop and reset _curPoint so another BezierMoveTo
					// can run; OnFinish runs before any destruction.
					IsMove = false;
					_curPoint = 1;
					if(OnFinish != null)
					{
						OnFinish();
					}
					if(DestroyOnEnd)
					{
						Destroy(gameObject);
					}
				}
			}
			else
			{
				if(gameObject.transform.position != _targetPoint)
				{
					gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position,_targetPoint,Speed * Time.deltaTime);
				}
				else if(_curPoint < _wayPoints.Count)
				{
					_targetPoint = _wayPoints[_curPoint];
					gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position,_targetPoint,Speed * Time.deltaTime);
					_curPoint++;
				}
				else
				{
					IsMove = false;
					_curPoint = 1;
					if(OnFinish != null)
					{
						OnFinish();
					}
					if(DestroyOnEnd)
					{
						Destroy(gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Bezier moving to target...
	/// </summary>
	/// <param name="targetPoint">Target point.</param>
	/// <param name="wayPoints">Way points.</param>
	/// <param name="normalDirrection">Normal dirrection.from bottom to up.</param>
	/// <param name="coef">Coef.0.05</param>
	/// <param name="isLocal">If set to <c>true</c> is local.</param>
	public void BezierMoveTo(Vector3 targetPoint,int wayPoints,float normalDirrection,float coef,bool isLocal,float dxp = 0.05f)
	{
		IsLocal = isLocal;
		Dx = dxp;
		if(Dx == 0f)
			Dx = 0.05f;
		Vector3 startPosition;
		// The start is read in the space set by the IsLocal field, the same field Update uses for
		// movement.
		if(IsLocal)
		{
			startPosition = transform.localPosition;
		}
		else
		{
			startPosition = transform.position;
		}
		Vector3 endPosition = targetPoint;
		float dst = Distance(startPosition,endPosition);
		// The midpoint takes only x and y, so its z is 0.
		Vector3 middlePoint = new Vector3((startPosition.x + endPosition.x)/2,(startPosition.y + endPosition.y)/2);

		// With Δ = end − start, a = Δx, b = Δy and c = −(mid·Δ), so a·x + b·y + c = 0 is the
		// perpendicular bisector; start (0,0) and end (0,4) give 4y − 8 = 0, the line y = 2.
		float k1 = 1 /(endPosition.x -startPosition.x);
		float k2 = -1/(endPosition.y-startPosition.y);

		float a = 1/k1;
		float b = -1/k2;

		float c = -( middlePoint.x / k1 - middlePoint.y /k2);

		float Dx_;
		// The sign of normalDirrection picks the sign of the x step, and so which side of the path
		// the curve bulges toward.
		if (normalDirrection >= 0)
		{
			Dx_ = Dx;
		}else
		{
			Dx_ = -Dx;
		}
		Vector3 anchorPoint = FindAnchor(a,b,c,middlePoint,Dx_,coef * dst);

		_wayPoints = CreateBezier(startPosition,anchorPoint,endPosition,wayPoints);

		// Aim at the first curve point; _curPoint 1 is the one after it.
		_targetPoint = _wayPoints[0];
		_curPoint = 1;
		IsMove = true;
	}

	private static float Distance(Vector3 point1, Vector3 point2)
	{
		// Planar distance; z is ignored.
		return Mathf.Sqrt((point2.x - point1.x) * (point2.x - point1.x) + (point2.y - point1.y) * (point2.y - point1.y));
	}

	private static Vector3 FindAnchor(float a, float b,float c,Vector3 startPoint,float dx,float dst)
	{
		Vector3 vectorPoint = startPoint;
		// Walks along the line from the midpoint in x steps of dx (y steps when the line is
		// vertical) until the distance reaches dst,
		// overshooting by at most one step; for y = 2, midpoint (0,2), dx 0.05 and dst 0.4 it
		// stops near (0.4, 2).
		while (Distance(startPoint, vectorPoint) < dst)
		{
			if (b == 0f)
			{
				vectorPoint.y += dx;
			}
			else
			{
				vectorPoint.x += dx;
				vectorPoint.y = -(a * vectorPoint.x + c) / b;
			}
		}

		return vectorPoint;
	}

	private static List<Vector3> CreateBezier(Vector3 p0, Vector3 p1, Vector3 p2,int wayPoints)
	{
		List<Vector3> wayPointsList = new List<Vector3>();
		float t = 0.0f;
		// Samples t = 0, 1/n, …, (n−1)/n of (1−t)²p0 + 2t(1−t)p1 + t²p2, then adds p2 and drops
		// p0: n = 4 keeps t 0.25, 0.5, 0.75 plus the end point, four points in all.
		float inc = 1.0f / wayPoints;
		for (int i = 0; i < wayPoints; i++)
		{
			Vector3 vector3 = new Vector3();
			vector3.x = (1 - t) * (1 - t) * p0.x + 2 * t * (1 - t) * p1.x + t * t * p2.x;
			vector3.y = (1 - t) * (1 - t) * p0.y + 2 * t * (1 - t) * p1.y + t * t * p2.y;
			vector3.z = p0.z;
			wayPointsList.Add(vector3);
			t += inc;
		}
		wayPointsList.Add(p2);
		wayPointsList.RemoveAt(0);
		return wayPointsList;
	}
}
