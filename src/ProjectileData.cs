/*
 * Holds one projectile's transform, lifetime, team and damage; renderData packs position, rotation
 * and scale into one matrix.
 */
using UnityEngine;

public class ProjectileData {
  public Vector3 pos;
  public Quaternion rot;
  public Vector3 scale;
  public float expiration;
  public int team;
  public float damage;
  public float damageScale;
  
  public Matrix4x4 renderData{
    get { return Matrix4x4.TRS(pos, rot, scale);}
  }
}
