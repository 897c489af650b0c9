using UnityEngine;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

/// <summary>
/// Any body that touches this one is moved back to RespawnPosition, which must be assigned or the
/// collision handler throws.
/// </summary>
public class FsRespawner : MonoBehaviour {
	// 復帰位置
	public Transform RespawnPosition = null;

	// FarseerPhysics BodyのAPIを使って衝突時の処理を登録する
	private FSBody _body;

	// Use this for initialization
	void Start ()
	{
		_body = GetComponent<FSBodyComponent>().PhysicsBody;
		// Needs an FSBodyComponent on the same object whose body already exists by Start.
		_body.OnCollision += OnCollisionEvent;	// コールバック設定
	}

	// オブジェクトが衝突した時
	// bodyA:自分自身 bodyB:衝突相手
	// @return bool Collisionが起こるかどうか
	//   false - Collisionがキャンセルされるので移動しない
	//   true  - Collisionが発生するので
	//           自分が静的オブジェクト(isStatic/bodyType = BodyType.Static)なら移動しない
	//           動的オブジェクト(bodyType = BodyType.DynamicかBodyType.Kinematic)なら移動する
	private bool OnCollisionEvent(FSFixture fixtureA, FSFixture fixtureB, Contact contact)
	{
		// 相手オブジェクトを移動する
		FSBody respawnBody = fixtureB.Body;
		
		// 衝突座標
		FVector2 normal;							// 法線
		FixedArray2<FVector2> points;				// 衝突した外形の端と端
		contact.GetWorldManifold(out normal, out points);	// 引数の参照渡しでパラメータが返ってくる
		
		// SetTransformを使って座標を変更
		respawnBody.SetTransform( FSHelper.Vector3ToFVector2(RespawnPosition.position), 0);
		// velocity/angularVelocityをリセット
		respawnBody.ResetDynamics();
		
		return true;
	}
}
