/*
 * After a catch point hits this enemy, waits 0.2 s, has the guy remove that point, shows its
 * broken line, spawns a 2-second explosion if one is set, and destroys the enemy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour 
{
	public GameObject explode;
	
	CatchPoint cp;
	public void HitMe(CatchPoint c)
	{
		cp = c;
		Invoke("HitDestroy", 0.2f);
	}
	
	
	private void HitDestroy()
	{
		GameObject guy = GameObject.FindWithTag(Tags.guy);
		guy.SendMessage("RemoveCathPoint", cp);
		cp.ShowDestroyLine();
		
		if(explode != null)
		{
			GameObject clone = Instantiate(explode, transform.position, Quaternion.identity) as GameObject;
			clone.SetActive(true);
			Destroy(clone, 2.0f);
		}
		
		Destroy(gameObject);
	}
	
}
