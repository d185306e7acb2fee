/*
 * Keeps an enemy consistent across clients: whichever client owns its PhotonView turns Enemy
 * events into RPCs, and every client replays them through EnemyActions. The master client asks for
 * ownership at start. A client that provokes the enemy also asks for it, then waits half a second
 * before checking whether it now owns it. Non-owners smooth their transform toward the streamed
 * position and rotation, and the kill reward goes to the local player whose view id dealt the
 * killing damage.
 */
using UnityEngine;
using System.Collections;
using StealthHunter;

public class NetworkEnemy : Photon.MonoBehaviour {
	
	private Enemy enemy;
	private EnemyActions enemyActions;
	private Transform myTransform;
	private Vector3 realPosition;
	private Quaternion realRotation;

	private void Start () {
		myTransform = transform;
		realPosition = myTransform.position;
		realRotation = myTransform.rotation;
		enemyActions = GetComponent<EnemyActions>();
		enemy = GetComponent<Enemy>();

		// Only the owner drives the enemy's logic. This is refreshed after ownership may change in
		// CallProvoked.
		enemy.isControllable = photonView.isMine;
		enemy.onProvoked += OnProvoked;
		enemy.onAttack += OnAttack;
		enemy.onBecomeSafe += OnBecomeSafe;
		enemy.onEndAttack += OnEndAttack;
		enemy.onApplyDamage += OnApplyDamage;
		enemy.onRemove += OnRemove;

		if (PhotonNetwork.isMasterClient) {
			photonView.RequestOwnership ();
		}
	}

	private void OnDestroy() {
		if (enemy) {
			enemy.onProvoked -= OnProvoked;
			enemy.onAttack -= OnAttack;
			enemy.onBecomeSafe -= OnBecomeSafe;
			enemy.onEndAttack -= OnEndAttack;
			enemy.onApplyDamage -= OnApplyDamage;
			enemy.onRemove -= OnRemove;
		}
	}

	private void Update () { 
		// Dead or eaten enemies are no longer pulled toward the streamed pose.
		if (!photonView.isMine && enemy.State != Constants.EnemyState.kEnemyDead
			&& enemy.State != Constants.EnemyState.kEnemyEaten) {
			myTransform.position = Vector3.Lerp (myTransform.position, realPosition, Time.deltaTime*5);
			myTransform.rotation = Quaternion.Lerp (myTransform.rotation, realRotation, Time.deltaTime*5);
		} 
	}

	private void OnProvoked (KTPlayer player, bool isForced) {
		// Ownership is requested first so the delayed check in CallProvoked can see it.
		CheckAndRequestOwnership ();

		StartCoroutine (CallProvoked (player, isForced));
	}

	private IEnumerator CallProvoked(KTPlayer player, bool isForced) {
		// The half-second wait gives the ownership request time to be granted before isMine is
		// read. Only the client that then owns the enemy broadcasts the provocation.
		yield return new WaitForSeconds(0.5f);
		enemy.isControllable = photonView.isMine;

		if (photonView.isMine) {
			photonView.RPC ("Provoked", PhotonTargets.All, isForced, player.GetComponent<PhotonView>().viewID);
		}
	}

	[PunRPC]
	private void Provoked(bool isForced, int viewId) {
		// The player travels as a view id and is looked up again on each client.
		PhotonView pView = PhotonView.Find (viewId);
		KTPlayer player = pView.GetComponent<KTPlayer> ();
		enemyActions.Provoked (player, isForced);
	}

	private void OnAttack() {
		if (photonView.isMine) {
			photonView.RPC ("Attack", PhotonTargets.All);
		}
	}

	[PunRPC]
	private void Attack() {
		enemyActions.Attack ();
	}

	private void OnBecomeSafe() {
		if (photonView.isMine) {
			photonView.RPC ("BecomeSafe", PhotonTargets.All);
		}
	}

	[PunRPC]
	private void BecomeSafe() {
		enemyActions.BecomeSafe ();
	}

	private void OnEndAttack() {
		if (photonView.isMine) {
			photonView.RPC ("EndAttack", PhotonTargets.All);
		}
	}

	[PunRPC]
	private void EndAttack() {
		enemyActions.EndAttack ();
	}

	private void OnApplyDamage(int damage, int playerId) {
		if (photonView.isMine) {
			photonView.RPC ("ApplyEnemyDamage", PhotonTargets.All, damage, playerId);
		}
	}

	[PunRPC]
	private void ApplyEnemyDamage(int damage, int playerId) {
		bool isLocalPlayerDamage = false;
		// The damage counts as local only when playerId is this client's own player view id. The
		// reward is paid only if that damage killed the enemy.
		if(PhotonNetwork.player.IsLocal && playerId == GameController.SharedController().player.GetComponent<PhotonView>().viewID) {
			isLocalPlayerDamage = true;
		}
		bool isDead = enemyActions.ApplyDamage (damage,isLocalPlayerDamage);
		if (isDead && isLocalPlayerDamage) {
			GameController.SharedController().player.GetComponent<NetworkCharacter>().UpdateScore(enemy.rewardValue);
		}
	}

	private void OnRemove(bool isEaten) {
		if (photonView.isMine) {
			photonView.RPC ("RemoveEnemy", PhotonTargets.All, isEaten);
		}
	}

	[PunRPC]
	private void RemoveEnemy(bool isEaten) {
		// EnemyActions is fetched here when missing, so the RPC also works if it arrives before
		// Start has run.
		if (enemyActions == null) {
			enemyActions = GetComponent<EnemyActions>();
		}
		enemyActions.Remove (isEaten);
	}

	private IEnumerator CallCanBeEaten(bool canBeEaten) {
		yield return new WaitForSeconds(0.5f);
		if (photonView.isMine) {
			photonView.RPC ("SetEnemyCanBeEaten", PhotonTargets.All, canBeEaten);
		}
	}

	[PunRPC]
	private void SetEnemyCanBeEaten(bool canBeEaten) {
		if (GetComponent<EnemyEatTransform> ()) {
			GetComponent<EnemyEatTransform> ().SetCanBeEaten (canBeEaten);
		}
	}

	private void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			//We own this player: send the others our data
			stream.SendNext (myTransform.position);
			stream.SendNext (myTransform.rotation);
		} else {
			//Network player, receive data
			realPosition = (Vector3)stream.ReceiveNext ();
			realRotation = (Quaternion)stream.ReceiveNext ();
		}
	}

	public void SetCanBeEaten(bool canBeEaten) {
		// Dead or eaten enemies are skipped. The broadcast uses the same half-second delay and
		// owner check as provocation.
		if (enemy.State != Constants.EnemyState.kEnemyDead && enemy.State != Constants.EnemyState.kEnemyEaten) {
			StartCoroutine (CallCanBeEaten (canBeEaten));
		}
	}

	public void CheckAndRequestOwnership() {
		if (!photonView.isMine) {
			photonView.RequestOwnership ();
		}
	}
}
