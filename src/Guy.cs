/*
 * Turns mouse input into the guy's actions: a press on the jump collider jumps, and a drag across
 * the canvas either cuts existing beams or throws a new one toward the release point. Beams are
 * CatchPoint objects kept in m_catchPoints and handed to the two GuyHands, left hand first.
 * Outside code steers it through SetBeamDistance, the ExcludedAreas setter, StopThrowsLine and
 * ActiveThrowsLine, and listens through eventThrowLine and eventCutLine. Update relies on Start
 * having found the hands, jumper and jump collider, and on ExcludedAreas having been assigned
 * before it runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Guy : MonoBehaviour {
	
	public delegate void DelThrowLine();
	public delegate void DelCutLine();
	
	public event DelThrowLine eventThrowLine;
	public event DelCutLine eventCutLine;
	
	/// <summary>
	/// Кордината исходя из которой будут проверятся:
	/// сущесвование пересечения от кламерского рейкста
	/// и луча, а также взгиб луча и тд
	/// </summary>
	public CatchPoint catchPoint;
	
	public Material cutLineMaterial;
	
	// Hands
	private GuyHands m_handLeft = null;
	private GuyHands m_handRight = null;
	
	
	
	// Position of last clicked
	private Vector3 m_startMousePos = Vector3.zero;
	/// <summary>
	/// Preview line shown while dragging; only one exists at a time, because MakeNewCutLine
	/// destroys the previous one first.
	/// </summary>
	private GameObject m_cutLineRender = null;
	
	// Current beams
	private LinkedList<CatchPoint> m_catchPoints = new LinkedList<CatchPoint>();
	
	// Stop throws line (not saft)
	private bool m_stopThrowLines = false;
	
	// Free clicking
	private bool m_mousePressed = false;
	/// <summary>
	/// Time.time at the press; a release 0.05 s or less after it is ignored.
	/// </summary>
	private float m_pressedButtonTime = 0;

	// length of new beam
	private float m_beamDistance = 10.0f;
	
	// Beam area
	private GameObject m_beamArea = null;
	
	// excluded, hide areas
	// set it container
	private Rect[] m_excludedAreas;
		
	// Jumper
	private GuyJumper m_jumper = null;
	private Collider m_jumpJoyCollider = null;
	
	
	/// <summary>
	/// The beam area effect is scaled by the distance divided by 12.5, so 10.5 gives 0.84 on x and
	/// y, with z set to 0.
	/// </summary>
	public void SetBeamDistance(float val) {
		m_beamDistance = val;
		val /= 12.5f;
		transform.FindChild("fx_beam_area").localScale = new Vector3(val, val, 0);
	}

	/// <summary>
	/// A null result from CatchPoint.Throw counts as a failed throw; on success the point is stored
	/// and attached to a free hand. This does not raise eventThrowLine, which only Update does.
	/// </summary>
	public bool ThrowBean(Vector3 thrDir) {
		GameObject created = CatchPoint.Throw(thrDir, this, catchPoint.gameObject, m_beamDistance);
		if(created != null) {
			m_catchPoints.AddLast(created.GetComponent<CatchPoint>());
			TakeBeamToHand(created.transform);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Looks the hands up itself so it works even when called before Start. If both hands already
	/// hold beams, the beam stays in the list but no hand gets it.
	/// </summary>
	public void TakeBeamToHand(Transform t) {
		// Do setup hands
		if(m_handLeft == null) {
			m_handLeft = transform.FindChild("hand_1").GetComponent<GuyHands>();
		}
		
		if (m_handRight == null) {
			m_handRight = transform.FindChild("hand_2").GetComponent<GuyHands>();
		}
		
		// If lest hand don't have beam
		// Set it
		if(m_handLeft.beam == null) {
			m_handLeft.beam = t;
			t.SendMessage("TakeHand", m_handLeft);
		}
		// right hand
		else if(m_handRight.beam == null) { 
			m_handRight.beam = t;
			t.SendMessage("TakeHand", m_handRight);
		}
	}

	public void ActiveThrowsLine() {
		m_stopThrowLines = false;
	}
	
	public void StopThrowsLine () {
		m_stopThrowLines = true;
	}
	
	/// <summary>
	/// Entries may already be destroyed, and Unity's null comparison skips them; each remaining
	/// point shows its destroy effect before its object is destroyed.
	/// </summary>
	public void DestroyCathPoints() {
		DestroyCutLine();
		
		// clear own links
		foreach(CatchPoint cp in m_catchPoints) {
			if(cp == null) continue;
			cp.SendMessage("ShowDestroyLine");
			Destroy(cp.gameObject);
		}
		m_catchPoints.Clear();
	}
	
	public void DestroyMe() {
		DestroyCathPoints();
		Destroy(gameObject);
	}
	
	public void RemoveCathPoint(CatchPoint c) {
		if(c == null) {
			return;
		}
		
		c.SendMessage("ShowDestroyLine");
		m_catchPoints.Remove(c);
		
		Destroy(c.gameObject);
	}
	
	public LinkedList<CatchPoint> GetCatchPoints() {
		return m_catchPoints;
	}
	
	/// <summary>
	/// Copies each GuiRoot's OccupiedArea once, at assignment; later changes to those areas are not
	/// picked up.
	/// </summary>
	public GuiRoot[] ExcludedAreas {
		set {
			m_excludedAreas = new Rect[value.Length];
			for(int i = 0, l = value.Length; i < l; i++) {
				m_excludedAreas[i] = value[i].OccupiedArea;
			}
		}
	}
	
	public void Awake() {
		tag = Tags.guy;
	}
	
	public void Start() {
		m_stopThrowLines = false;
		
		if(m_handLeft == null) {
			m_handLeft = transform.FindChild("hand_1").GetComponent<GuyHands>();
		}
		
		if (m_handRight == null) {
			m_handRight = transform.FindChild("hand_2").GetComponent<GuyHands>();
		}
		
		m_jumper = transform.FindChild("guy_jumper").GetComponent<GuyJumper>();
		m_jumpJoyCollider = transform.FindChild("jump joy").collider;
	}
	
	public void Update () {
		
		// Clicks over GUI areas are dropped before any raycast, so they never start a jump, cut or
		// throw.
		if(IsExcludedArea(Input.mousePosition)) return;
		
		if(Input.GetMouseButtonDown(0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(ray, out hit)) {
				// If jumping
				if(hit.collider == m_jumpJoyCollider){
					m_jumper.MakeJump();
					return;
				}
				// Prepaire cut line
				else if(hit.collider.tag == Tags.canvas) {
					// A press on the canvas starts a zero-length preview at the hit point and
					// records the time and screen position for the release.
					LineRenderer line = MakeNewCutLine(hit);
					line.SetPosition(0, hit.point);
					line.SetPosition(1, hit.point);
					line.material = cutLineMaterial;
					line.SetWidth(0.45f, 0.45f);
					
					m_pressedButtonTime = Time.time;
					m_startMousePos = Input.mousePosition;
					m_mousePressed = true;
				}
			}
		}
		
		
		
		// While held, the preview's end follows the cursor only while the cursor is over the
		// canvas.
		if(m_mousePressed){
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(ray, out hit)) {
				if(hit.collider.tag == Tags.canvas && m_cutLineRender != null) {
					m_cutLineRender.GetComponent<LineRenderer>().SetPosition(1, hit.point);
				}
			}
		}
		
		
		// Cutting line
		if(Input.GetMouseButtonUp(0) && m_mousePressed) {
			// The release is handled only if the press started on the canvas; the preview is
			// removed either way.
			m_mousePressed = false;
			Destroy(m_cutLineRender);
			// If cutting
			if(Time.time - m_pressedButtonTime > 0.05f) {
				RaycastHit startCutHit, endCutHit;
				
				Ray startCutRay = Camera.main.ScreenPointToRay(m_startMousePos);
				Ray endCutRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				// Cuttig
				if(Physics.Raycast(endCutRay, out endCutHit) && endCutHit.collider.tag == Tags.canvas) {
					if(Physics.Raycast(startCutRay, out startCutHit) && startCutHit.collider.tag == Tags.canvas) {
						if((startCutHit.point - endCutHit.point).magnitude > 1.2f) {
							bool isCut = false;
							bool restartCutting = true;
							// Removing from m_catchPoints inside the foreach would break its
							// enumerator, so after each cut the loop breaks and starts over on the
							// remaining points until a full pass cuts nothing. Each cut raises
							// eventCutLine.
							while(restartCutting) {
								restartCutting = false;
								foreach(CatchPoint c in m_catchPoints) {
									if(c.Cut(startCutHit.point, endCutHit.point)) {
										c.SendMessage("ShowDestroyLine");
										m_catchPoints.Remove(c);
										Destroy(c.gameObject);
										isCut = true;
										// Generate event
										if(eventCutLine != null){
											eventCutLine();
										}
										
										// Restart cutting
										restartCutting = true;
										break; 
									}
								}
							}
							// After any cut the remaining points recompute their distance with a
							// factor of 0.95.
							if (isCut) {
								// After all recalculate height
								foreach(CatchPoint c in m_catchPoints) {
									c.CalculateDistance(0.95f);
								}
							}
							// A cut gesture never throws, even when it cut nothing.
							return;
						}
					}
					
					// If current beam count is max
					if (m_stopThrowLines) {
						// Show how don't be beam
						if(m_handLeft != null && m_handLeft.beam == null && !m_handLeft.IsStillSparks) {
							m_handLeft.ShowSparks();
						}
						
						if(m_handRight != null && m_handRight.beam == null && !m_handRight.IsStillSparks) {
							m_handRight.ShowSparks();
						}
						
						return;
					}
					
					// With two or more points, a throw needs a free hand, and destroyed points at
					// either end of the list are dropped first; with both hands busy the release
					// does nothing.
					if(m_catchPoints.Count >= 2) {
						
						// The beam to one of the hands has been lost
						// instead old
						if((m_handLeft != null && m_handLeft.beam == null) ||
							 (m_handRight != null && m_handRight.beam == null)) {
							
							if(m_catchPoints.First.Value == null) {
								m_catchPoints.RemoveFirst();
							}
							
							if(m_catchPoints.Last.Value == null) {
								m_catchPoints.RemoveLast();
							}
						}
						// If nothing, just not throw line
						else {
							return;
						}
						
					}
					
					// The release point is flattened to z = 0 and the normalized direction from
					// the guy to it is thrown.
					Vector3 dir = endCutHit.point;
					dir.z = 0;
					
					if(ThrowBean((dir - transform.position).normalized) && eventThrowLine != null) {
						eventThrowLine();
					}
					else {
						ShowNoBeamArea();
					}
					
				}
			}
		}
	}
	
	private bool IsExcludedArea(Vector3 mousePosition) {
		// Input.mousePosition counts y from the bottom while GUI rects count from the top, so y is
		// flipped first.
		mousePosition.y = Screen.height - mousePosition.y;
		for(int i = 0, l = m_excludedAreas.Length; i < l; i ++) {
			if(m_excludedAreas[i].Contains(mousePosition)) {
				return true;
			}
		}
		return false;
	}
	
	private void ShowNoBeamArea() {
		if(m_beamArea == null) {
			m_beamArea = transform.FindChild("fx_beam_area").gameObject;
		}
		
		m_beamArea.SendMessage("ShowNoBeam");
	}
	
	private LineRenderer MakeNewCutLine(RaycastHit hit) {
		DestroyCutLine();
		// The preview is a new object holding only a LineRenderer, placed at the hit point.
		m_cutLineRender = new GameObject("cut line [instance]", typeof(LineRenderer));
		m_cutLineRender.transform.position = hit.point;
		return m_cutLineRender.GetComponent<LineRenderer>();
	}
	
	private void DestroyCutLine() {
		if(m_cutLineRender != null) {
			Destroy(m_cutLineRender);
		}
	}
}
