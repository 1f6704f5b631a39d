/*
 * Manages one grapple point thrown from the guy. Throw raycasts, spawns the point at the hit and
 * docks it to the struck object, notifying generators, yellow walls and enemies. Each FixedUpdate,
 * Snap pulls the guy's rigidbody back once the beam is stretched past m_distance, and asks the guy
 * to remove the point when the beam is too short for too long or far too long. Every
 * TIME_UPDATE_BREAK seconds, CheckBreak casts along the beam and either removes the point or
 * re-anchors it at the obstacle. LateUpdate draws the line from the hand. FixedUpdate does nothing
 * until SetConnectToBody has set m_gobject.
 */
using UnityEngine;

public class CatchPoint : MonoBehaviour
{
	/// <summary>
	/// Records what the point is attached to. A target not tagged moving_physic_obj becomes the
	/// point's parent. A moving physics target is instead held by a FixedJoint on the point, with
	/// position Z and X/Y rotation frozen on the point's rigidbody and the target's "fx" child
	/// shown.
	/// </summary>
	private class Dock
	{
		public Transform thing;
		public Vector3   dPosition;	
	
		public FixedJoint fJoint;
		
		public Dock(Transform t, Vector3 v, Transform me)
		{
			thing = t;
			// Offset from the target's origin to the attach point.
			dPosition = v - t.position;
			if(t.tag != Tags.moving_physic_obj)
			{
				me.parent = t;	
			}else
			{
				fJoint = me.gameObject.AddComponent(typeof(FixedJoint)) as FixedJoint;
				fJoint.connectedBody = t.rigidbody;
				
				if(me.rigidbody)
				{
					me.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ |
												RigidbodyConstraints.FreezeRotationX |
												RigidbodyConstraints.FreezeRotationY;
				}
				
				Transform tt = t.FindChild("fx");
				if(tt != null)
				{
					tt.gameObject.SetActive(true);
				}
			}
			
			
			
		}
	}
	
	public GameObject fx_sharks;
	GameObject m_showSharks;
	
	public GameObject fx_lineBroken;
	public readonly static float SHOW_TIME_SPEED = 6.5f;
	
	
	public readonly static float TIME_UPDATE_BREAK = 0.1f;
	
	
	
	GameObject m_gobject;
	GameObject m_yellowConnect;
	Transform  m_tme;
	Transform  m_tobject;
	Rigidbody  m_robject;
	LineRenderer m_lineR;
	Vector3		m_lineRPointA, m_lineRPointB;
	
	
	public readonly static float COLLID_R = 0.15f;
	public readonly static float TO_LONG_RAY = 1.5f;
	public readonly static Color COLOR = new Color(1.0f, 0.0f, 0.0f, 1.0f);
	
	Dock m_dock;
	
	GuyHands m_hand;
	float m_showLineTime;
	float m_distance;
	float m_tickCheckBreak;
	float m_beamSmallDistanceTime;
	
	/// <summary>
	/// Stores the slack length as scale times the current distance, never below 2.5. For example,
	/// 2.0 apart with scale 1 gives 2.5.
	/// </summary>
	public void CalculateDistance(float scale)
	{
		if(m_tobject == null || m_tme == null)return ;
		
		m_distance = (m_tobject.position - m_tme.position).magnitude*scale;
		if(m_distance < 2.5f)
		{
			m_distance = 2.5f;
		}
	}
	
	public void TakeHand(GuyHands g)
	{
		m_hand = g;
	}
	
	/// <summary>
	/// Spawns the broken-line effect along the last drawn segment, then drops any yellow-wall link.
	/// </summary>
	public void ShowDestroyLine()
	{
		if(fx_lineBroken != null && this != null && gameObject != null)
		{
			GameObject lineBroken = Instantiate(fx_lineBroken, 
												 transform.position, 
												 Quaternion.identity) as GameObject;
			
			lineBroken.SetActive(true);
			
			LineBroken lb = lineBroken.GetComponent<LineBroken>();
			
			lb.beginPosition = m_lineRPointA;
			lb.endPosition   = m_lineRPointB;
			
			LineRenderer lr = lineBroken.GetComponent<LineRenderer>();
			lr.SetPosition(0, m_lineRPointA);
			lr.SetPosition(1, m_lineRPointB);
			
			YellowDisconnect();
		}
	}
	
	/// <summary>
	/// Tests whether segment p1-p2 crosses the current beam between the point and the guy, in the
	/// XY plane.
	/// </summary>
	public bool Cut(Vector3 p1, Vector3 p2)
	{
		if(m_tobject == null || m_tme == null)return false;
		
		Vector3 p3 = m_tobject.position;
		Vector3 p4 = m_tme.position;
		
		return FasterLineSegmentIntersection (p3,p4,p1,p2);
	}
	
	// Start is called once before the first execution of Update after the MonoBehaviour is created
	public void Start ()
	{
		
		
		m_showLineTime = 0.0f;
		
		m_showSharks = null;
	}
	
	public void OnDestroy()
	{
		if(m_showSharks != null)
		{
			Destroy(m_showSharks);
		}
		
		if(m_hand != null)
		{
			m_hand.beam = null;
		}
	}
	
	public void FixedUpdate()
	{
		if(m_gobject == null)return;
		
		// The break check runs before Snap, so a re-anchored point is already in place when forces
		// are computed.
		TimedCheckBreak();
		
		Snap();
	}
	
	public void LateUpdate()
	{
		DrawElectricalPath();
	}
	
	
	private void TimedCheckBreak()
	{
		m_tickCheckBreak += Time.deltaTime;
		if(m_tickCheckBreak >= TIME_UPDATE_BREAK)
		{
			m_tickCheckBreak = 0.0f;
			// Casts from the point toward the guy first, and casts from the guy toward the point
			// only when that first cast hits nothing.
			if(!CheckBreak(m_tobject.position, m_tme.position))
			{
				CheckBreak(m_tme.position, m_tobject.position);
			}
		}
	}
	
	
	/// <summary>
	/// Longest allowed beam, set from Throw's valBeamDistance; Snap measures stretch and color
	/// against it.
	/// </summary>
	private float m_beamDistance = 10.0f;
	private void SetConnectToBody(GameObject val, float distance, Dock dock)
	{
		m_gobject    = val;
		m_tobject    = m_gobject.transform;
		m_robject    = m_gobject.rigidbody;
		
		m_beamDistance = distance;
		
		m_dock       = dock;
		
		m_tme        = transform;
		
		CalculateDistance(1.0f);
	}
	
	void SetNewPosition(Vector3 val)
	{
		m_tme.position = val;
		
		// After re-anchoring, the slack becomes 95% of the new distance, so the guy is pulled
		// slightly inward.
		CalculateDistance(0.95f);
	}
	
	private void Snap()
	{
		Vector3 d = Vector3.zero;
		Vector3 dVector = m_tobject.position-m_tme.position;
		float distance = dVector.magnitude;
		
		Transform p = m_tme.parent;
		
		// If the beam stays shorter than TO_LONG_RAY for over 1.15 s in a row, the guy is asked to
		// remove this point.
		if(distance < TO_LONG_RAY)
		{
			m_beamSmallDistanceTime += Time.deltaTime;
			if(m_beamSmallDistanceTime > 1.15f)
			{
				GameObject.FindWithTag(Tags.guy).SendMessage("RemoveCathPoint", this);
				return;
			}
		}else{
			m_beamSmallDistanceTime = 0.0f;
		}
		
		// With m_beamDistance 10, any distance above 11.5 removes the point immediately.
		if((distance - m_beamDistance) > TO_LONG_RAY)
		{
			GameObject.FindWithTag(Tags.guy).SendMessage("RemoveCathPoint", this);
			return;
		}
		
		// Within 2 units of the maximum, the line is tinted from white toward red. For example,
		// with max 10 and distance 9: diff is 8, d2 is 1, and t = 1.2/4 = 0.3.
		if(distance > (m_beamDistance-2.0f))
		{
			float diff = (m_beamDistance - 2.0f);
			float d2   = distance - diff;
			Color c  = Color.Lerp(Color.white, COLOR, d2*1.2f/(m_beamDistance+2.0f - diff));
			if(m_lineR != null)
			{
				m_lineR.SetColors(c, c);
			}
		}
		else
		{
			if(m_lineR != null)
			{
				m_lineR.SetColors(Color.white, Color.white);
			}
		}
		
		// dVector runs from the point to the guy, so a negative F pulls the guy back toward the
		// point. For example, with slack 5 and distance 6, F is -2, a velocity change of 2 toward
		// the point, and the bounce term removes 15% of the guy's velocity along the beam.
		if(distance > m_distance)
		{
			float F = (m_distance - distance)*2.0f;
			Vector3 bounce = Vector3.Project(m_robject.velocity, dVector.normalized)*-0.15f;
			d = bounce + dVector.normalized*F;
			m_robject.AddForce(d, ForceMode.VelocityChange);
		}
			
		// When the point is parented to an object with a rigidbody, that object gets a force of 6
		// pushing it toward its origin from the point.
		if(p != null)
		{
			Rigidbody r = m_tme.parent.rigidbody;
			if(r != null)
			{
				r.AddForce((p.position - m_tme.position).normalized*6.0f);
			}
		}
		
		// When the point is held by a joint, the moving target is pushed toward the guy at the
		// point's position once the beam passes 80% of the slack.
		if(m_dock != null && m_dock.fJoint != null)
		{
			Vector3 force = (m_tobject.position - m_tme.position).normalized*35.0f;
			if(distance > m_distance*0.8f)
			{
				m_dock.fJoint.connectedBody.AddForceAtPosition(force, m_tme.position, ForceMode.Force);
			}
		}
	}
	
	//<summery>
	//Пуск лазерного шара
	//</summery>
	public static GameObject Throw(Vector3 direction, Guy guy, GameObject catchPointInst, float valBeamDistance)
	{
		
		// Casts from the guy's position. It returns null on a miss, on a hit beyond
		// valBeamDistance, or on a hit with one of the excluded tags.
		Ray ray = new Ray(guy.transform.position, direction);
		RaycastHit collisionPoint;
		
		if(Physics.Raycast(ray, out collisionPoint))
		{
			if((collisionPoint.point - guy.transform.position).magnitude > valBeamDistance)
			{
				
				return null;
			}
			
			
			string tag = collisionPoint.collider.tag;
			
			if(tag == Tags.saw 				 || 
				tag == Tags.finish_level     || 
				tag == Tags.bullet 			 ||
				tag == Tags.no_connect_wall  ||
				tag == Tags.fan              ||
				tag == Tags.not_shoot_wall) return null;
			
			GameObject clonePoint = Instantiate(catchPointInst, collisionPoint.point, Quaternion.identity) as GameObject;
			CatchPoint cp         = clonePoint.GetComponent<CatchPoint>();
			
			// The Dock constructor may parent the clone to the hit object or add a joint to it.
			cp.SetConnectToBody(guy.gameObject, valBeamDistance, new Dock(collisionPoint.transform, collisionPoint.point, clonePoint.transform));
			
			if(tag == Tags.generator)
			{
				collisionPoint.collider.SendMessage("TurnOn", cp);
			}
			
			if(tag == Tags.yello_wall)
			{
				cp.m_yellowConnect = collisionPoint.collider.gameObject;
				collisionPoint.collider.GetComponent<ShortGripWallRoot>().Connect(collisionPoint.point, cp);
			}
			
			if(	tag == Tags.enemy_friendly 	|| 
				tag == Tags.enemy 			||
				tag == Tags.enemy_spider    ||
				tag == Tags.enemy_disc      )
			{
				collisionPoint.collider.SendMessage("HitMe", cp);
			}
			
			return clonePoint;
		}
		
		
		return null;
		
	}
	
	/// <summary>
	/// The ray reaches 90% of the slack, or 80% when part is true. Hits on the guy, other points,
	/// bullets, fans or the finish return true with no change. Hazard tags remove the point and
	/// show the broken line. Any other hit re-anchors the point at the obstacle and replaces the
	/// dock. A true result stops TimedCheckBreak from casting in the other direction.
	/// </summary>
	private bool CheckBreak(Vector3 vMe,Vector3 vTo, bool part = false)
	{
		//проверяем коллайдеры
		Vector3 vDirToRay = (vTo - vMe).normalized; 
		
		RaycastHit rayHit;
		if(Physics.Raycast(vMe, vDirToRay, out rayHit, m_distance*(part ? 0.8f : 0.9f)))
		{
			string tag = rayHit.collider.tag;
			if(tag == Tags.guy || 
               tag == Tags.catch_point || 
               tag == Tags.bullet ||
               tag == Tags.fan ||
               tag == Tags.finish_level)return true;
			
			if(tag == Tags.saw 				 || 
				tag == Tags.not_shoot_wall   ||
				tag == Tags.no_connect_wall  ||
				tag == Tags.enemy) 
			{
				m_gobject.SendMessage("RemoveCathPoint", this);
				ShowDestroyLine();
				return true;
			}
			
			if(tag == Tags.generator)
			{
				rayHit.collider.SendMessage("TurnOn", this);
			}
			
			if(	tag == Tags.enemy_friendly 	||  
				tag == Tags.enemy_spider    ||
				tag == Tags.enemy_disc      )
			{
				rayHit.collider.SendMessage("HitMe", this);
			}
			
			// Reverses the ray and scales it to 0.1 units, so the new position sits just off the
			// hit surface on the caster's side.
			vDirToRay *= -0.1f;
			
			SetNewPosition(rayHit.point + vDirToRay);
			
			// Removes the old joint and this point's rigidbody before the new Dock, which may add
			// a fresh joint.
			DestroyJoint();
			m_dock = new Dock(rayHit.transform, rayHit.point + vDirToRay, transform);
			// Relinks the yellow wall only when the hit object differs from the currently linked
			// one.
			if(rayHit.collider.gameObject != m_yellowConnect)
			{
				YellowDisconnect();
				
				SetYellowConnect(rayHit);
			}
			
			return true;
		}
		
		return false;
	}
	
	
	private void YellowDisconnect()
	{
		if(m_yellowConnect != null)
		{
			m_yellowConnect.SendMessage("Disconnect", this);
			m_yellowConnect = null;
		}
	}
	
	private void SetYellowConnect(RaycastHit hit)
	{
		if(hit.collider.tag == Tags.yello_wall)
		{
			m_yellowConnect = hit.collider.gameObject;
			hit.collider.GetComponent<ShortGripWallRoot>().Connect(hit.point, this);
		}
		
	}
	
	
	/// <summary>
	/// Acts only when the point is docked by a joint. It hides the target's "fx" child, detaches
	/// the joint, and immediately destroys the joint and this point's rigidbody.
	/// </summary>
	void DestroyJoint()
	{
		if(m_dock != null && m_dock.fJoint != null)
		{
			Transform tt = m_dock.thing.FindChild("fx");
			
			m_dock.fJoint.connectedBody = null;
			if(tt != null)
			{
				tt.gameObject.SetActive(false);
			}
			
			
			DestroyImmediate(m_dock.fJoint);
			DestroyImmediate(rigidbody);
		}
	}
	
	/// <summary>
	/// The line grows from the hand toward the point as m_showLineTime rises by deltaTime*6.5,
	/// taking about 0.15 s to reach full length. Vector3.Lerp clamps any overshoot past 1. Once the
	/// line is full, the sharks effect is spawned once and parented here. The stored endpoints are
	/// reused by ShowDestroyLine.
	/// </summary>
	void DrawElectricalPath()
	{
		
		if(m_lineR == null)
		{
			m_lineR = GetComponent<LineRenderer>();
		}
		
		if(m_tme != null && m_tobject != null && m_hand != null)
		{
			if(m_showLineTime < 1.0f)
			{
				m_showLineTime += Time.deltaTime*SHOW_TIME_SPEED;
			}else if(m_showSharks == null && fx_sharks != null)
			{
				m_showSharks = Instantiate(fx_sharks, m_tme.position, Quaternion.identity) as GameObject;
				m_showSharks.transform.parent = transform;
				m_showSharks.SetActive(true);
			}
					
			Vector3 pos = m_hand.GetPosition;
			
			m_lineR.SetPosition(0, m_lineRPointA = Vector3.Lerp(pos, m_tme.position, m_showLineTime));
			m_lineR.SetPosition(1, m_lineRPointB = pos);
			
		}
	}
	
	
	/// <summary>
	/// Drops z and solves the two segments parametrically. alpha and beta, each numerator over the
	/// shared denominator, must both lie in [0,1]. A zero denominator, meaning parallel or
	/// collinear segments, counts as no crossing. For example, (0,0)-(2,0) against (1,-1)-(1,1)
	/// gives a denominator of 4 and both numerators 2, so alpha = beta = 0.5 and the segments
	/// cross.
	/// </summary>
	public static bool FasterLineSegmentIntersection(Vector3 p1, 
                                                     Vector3 p2, 
                                                     Vector3 p3, 
                                                     Vector3 p4) 
	{
		Vector2 p11 = p1;
		Vector2 p12 = p2;
		Vector2 p13 = p3;
		Vector2 p14 = p4;
		
		Vector2 a = p12-p11;
		Vector2 b = p13-p14;
		Vector2 c = p11-p13; 
		
		float alphaNumerator = b.y*c.x - b.x*c.y;
		float alphaDenominator = a.y*b.x - a.x*b.y;
		float betaNumerator  = a.x*c.y - a.y*c.x;
		float betaDenominator  = a.y*b.x - a.x*b.y;
		
		
		bool doIntersect = !(alphaDenominator == 0 || betaDenominator == 0);
		
		if (doIntersect)
		{

			if (alphaDenominator > 0) 
			{
				if (alphaNumerator < 0 || alphaNumerator > alphaDenominator) 
				{
					doIntersect = false;
				}
			} 
			else if (alphaNumerator > 0 || alphaNumerator < alphaDenominator)
			{
				doIntersect = false;
			}

			if (doIntersect && betaDenominator > 0) 
			{
				if (betaNumerator < 0 || betaNumerator > betaDenominator) 
				{
					doIntersect = false;
				}
			} 
			else if (betaNumerator > 0 || betaNumerator < betaDenominator) 
			{
				doIntersect = false;
			}
		}
		
		return doIntersect;
	}
}
