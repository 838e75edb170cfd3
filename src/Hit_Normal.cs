/*
 * Logs a bullet hit and plays audio at its point before the base handling.
 */
using UnityEngine;

public class Hit_Normal : AS_BulletHiter {

    public override void OnHit(RaycastHit hit, AS_Bullet bullet)
    {
        Debug.Log("its Hit");
        AddAudio(hit.point);
        base.OnHit(hit, bullet);
    }
}
