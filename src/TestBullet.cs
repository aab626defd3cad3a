/*
 * Inspector buttons that rotate this transform: Look faces the target using param as the up
 * vector, and LookReverse faces along param using the target direction plus param as up.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

public class TestBullet : SerializedMonoBehaviour {

  [SerializeField]
  Vector3 param;
  [SerializeField]
  Transform target;

  [Button]
  public void Look() {
    Vector3 direction = target.position - transform.position;

    transform.rotation = Quaternion.LookRotation(direction, param);
  }

  [Button]
  public void LookReverse() {
    Vector3 direction = target.position - transform.position;
    direction += param;

    transform.rotation = Quaternion.LookRotation(param, direction);
  }
}
