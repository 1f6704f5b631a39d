/*
 * Runs a disc enemy that survives liveCounter hits. Each non-null catch point that hits it is
 * queued and removed from the guy 0.2 s later, in arrival order. Hits count at most once per 0.25
 * s lock. A surviving hit plays a copy of the "fx" child and, 0.25 s later, knocks the disc with
 * an impulse and a random torque. The final hit hands off to a new EnemyDisc_ShowDestroy object
 * and destroys the disc after 0.25 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDiscDie : MonoBehaviour 
{
	public int liveCounter = 2;
	public GameObject explosiwe;
	
	/// <summary>
	/// Each scheduled DestroyCatchPoint dequeues one point, so removals follow the order of the
	/// hits.
	/// </summary>
	private Queue<CatchPoint> m_cps = new Queue<CatchPoint>();
	private Vector3 m_hitPosition;
	private bool m_lockHit = false;
	
	
	public void HitMe(CatchPoint c)
	{
		if(c != null)
		{
			m_cps.Enqueue(c);
			m_hitPosition = c.transform.position;
			Invoke("DestroyCatchPoint", 0.20f);
		}
		
		if(m_lockHit)
		return;
		
		m_lockHit = true;
		
		Invoke("UnLockHit", 0.25f);
		
		// With liveCounter 2, the first hit leaves 1 and knocks the disc back, and the second
		// reaches 0 and takes the destroy path.
		if((--liveCounter)<=0)
		{
			GameObject showDestroy = new GameObject("show destroy (copy)");
			showDestroy.transform.position = transform.position;
			showDestroy.transform.rotation = transform.rotation;
			EnemyDisc_ShowDestroy EDSD = showDestroy.AddComponent<EnemyDisc_ShowDestroy>();
			
			EDSD.SetExplosiwe(explosiwe, transform);
			
			Destroy(gameObject, 0.25f);
			return;
		}
		Transform tme = transform;
		Transform tFX = transform.FindChild("fx");
		
		GameObject add = Instantiate(tFX.gameObject, tme.position, tme.rotation) as GameObject;
		add.SetActive(true);
		add.transform.parent = tme;
		
		Destroy(add, 2.0f);
		
		Invoke("HitForce", 0.25f);
	}
	
	private void DestroyCatchPoint()
	{
		CatchPoint cp = m_cps.Dequeue();
		if(cp == null)return;
		
		GameObject g = GameObject.FindWithTag(Tags.guy);
		cp.ShowDestroyLine();
		g.SendMessage("RemoveCathPoint", cp);
		
		
	}
	
	private void HitForce()
	{
		// Pushes along the direction from the disc toward the last recorded hit point.
		Vector3 n = (m_hitPosition - transform.position).normalized;
		rigidbody.AddForce(n*50.0f, ForceMode.Impulse);
		rigidbody.AddTorque(Random.rotation*Vector3.up*100.0f, ForceMode.Impulse);
	}
	
	private void UnLockHit()
	{
		m_lockHit = false;
	}
	
	/// <summary>
	/// Forces destruction: zeroes the counter and clears the lock, so HitMe(null) queues nothing
	/// and, with the counter dropping to -1, takes the destroy path. It does nothing if the counter
	/// is already at or below zero.
	/// </summary>
	public void takeAllEnery()
	{
		if(liveCounter <= 0)return;
		
		liveCounter = 0;
		m_lockHit   = false;
		HitMe(null);
	}
}
