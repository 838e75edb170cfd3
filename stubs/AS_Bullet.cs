// Small replacement for the asset-store arrow package (AS_Bullet, AS_BulletHiter): an arrow that,
// when it starts, casts a ray from its position along its forward; an object hit that has an
// AS_BulletHiter is told with OnHit.
using UnityEngine;

public class AS_Bullet : MonoBehaviour
{
	void Start()
	{
		RaycastHit hit;
		if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, 1000))
		{
			AS_BulletHiter hiter = hit.collider.GetComponent<AS_BulletHiter>();
			if (hiter != null) hiter.OnHit(hit, this);
		}
	}
}

public class AS_BulletHiter : MonoBehaviour
{
	public virtual void OnHit(RaycastHit hit, AS_Bullet bullet) { }

	/// <summary>Plays the hit sound at the point; there is no audio here, so it is printed.</summary>
	public void AddAudio(Vector3 point) { Debug.Log("Hit sound at " + point); }
}
