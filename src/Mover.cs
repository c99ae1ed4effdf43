using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a rival, the ferry or the spider figure: each frame it eases the object toward
/// targetPosition and turns it toward targetRotation. With Targets.Tiles (and isAutoEnemy) it picks
/// its own targets among the roof tiles, unclaimed ones first. Disabled, it stands still.
/// </summary>
public class Mover : MonoBehaviour
{
	/// <summary>
	/// Manual: goes where others put targetPosition. Tiles: picks roof tiles itself. Multiplayer:
	/// follows the positions a peer reports through movit.
	/// </summary>
	public enum Targets { Manual, Tiles, Multiplayer }

	public Targets targets = Targets.Tiles;
	public Vector3 targetPosition;
	public Quaternion targetRotation;
	/// <summary>
	/// The colour of unclaimed roof tiles; gameControl sets it from the shared empty-tile material.
	/// </summary>
	public Color emptytileColor;
	/// <summary>
	/// The share of the remaining way (and turn) covered each frame, at 30 frames a second. 0.1
	/// covers nine tenths of any distance in about a second.
	/// </summary>
	public float positionInterpolationSpeed = 0.05f;
	/// <summary>
	/// Lets the Tiles mode pick targets. gameControl clears it when the round ends.
	/// </summary>
	public bool isAutoEnemy = true;

	// A tile counts as reached this close to its centre, or on touching it.
	private float arriveDistance = 2f;
	// A tile not reached in this time (blocked by a house, say) is given up for another.
	private float giveUpTime = 10f;
	private GameObject targetTile;
	private bool touchedTarget;
	private float timeOnTarget;
	private Targets lastTargets;

	void Start()
	{
		// Stand where the object is until someone gives a target.
		if (targetPosition == Vector3.zero)
			targetPosition = transform.position;
		if (IsUnset(targetRotation))
			targetRotation = transform.rotation;
		lastTargets = targets;
	}

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		if (targets != lastTargets)
		{
			// Whatever target was set in the other mode is kept; the next pick comes on arrival.
			lastTargets = targets;
			timeOnTarget = 0f;
			touchedTarget = false;
		}
		if (targets == Targets.Tiles && isAutoEnemy)
		{
			timeOnTarget += dt;
			if (!targetTile || touchedTarget || timeOnTarget > giveUpTime
				|| Vector3.Distance(transform.position, targetPosition) <= arriveDistance)
				PickTile();
		}

		float share = Mathf.Clamp01(positionInterpolationSpeed * dt * 30f);
		Vector3 next = Vector3.Lerp(transform.position, targetPosition, share);
		Rigidbody body = rigidbody;
		if (body != null && !body.isKinematic && dt > 0f)
		{
			// A body is moved through its velocity, so the physics stops it on what it touches.
			// Gravity then adds only one step's fall, which the next step takes back.
			body.velocity = (next - transform.position) / dt;
		}
		else
		{
			transform.position = next;
		}
		if (!IsUnset(targetRotation))
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, share);
	}

	void OnDisable()
	{
		// Frozen or stopped: the body keeps no speed of the Mover's.
		if (rigidbody != null)
			rigidbody.velocity = Vector3.zero;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (targetTile && collision.gameObject == targetTile)
			touchedTarget = true;
	}

	/// <summary>
	/// Sent by gameControl to a network avatar: from now on it follows its peer, starting from
	/// where it stands.
	/// </summary>
	public void initMovit()
	{
		targets = Targets.Multiplayer;
		lastTargets = targets;
		targetPosition = transform.position;
		targetRotation = transform.rotation;
	}

	/// <summary>
	/// Sent by gameControl with the position the peer reported; the avatar faces where it goes.
	/// </summary>
	public void movit(Vector3 position)
	{
		Vector3 flat = position - transform.position;
		flat.y = 0f;
		if (flat.sqrMagnitude > 0.01f)
			targetRotation = Quaternion.LookRotation(flat);
		targetPosition = position;
	}

	/// <summary>
	/// Takes a roof tile at random, among those still in emptytileColor when there are any, and
	/// never the one just left.
	/// </summary>
	private void PickTile()
	{
		GameObject last = targetTile;
		timeOnTarget = 0f;
		touchedTarget = false;
		targetTile = null;
		string empty = emptytileColor.ToString();
		List<GameObject> unclaimed = new List<GameObject>();
		List<GameObject> others = new List<GameObject>();
		foreach (GameObject t in GameObject.FindGameObjectsWithTag("tak"))
		{
			if (t == last || t.renderer == null)
				continue;
			if (t.renderer.material.color.ToString() == empty)
				unclaimed.Add(t);
			else
				others.Add(t);
		}
		List<GameObject> choice = unclaimed.Count > 0 ? unclaimed : others;
		if (choice.Count == 0)
		{
			if (!last)
				return;
			choice.Add(last);
		}
		targetTile = choice[Random.Range(0, choice.Count)];
		targetPosition = targetTile.transform.position;
		Vector3 flat = targetPosition - transform.position;
		flat.y = 0f;
		if (flat.sqrMagnitude > 0.01f)
			targetRotation = Quaternion.LookRotation(flat);
	}

	/// <summary>
	/// A Quaternion field nobody set is all zeros, which is no rotation at all.
	/// </summary>
	private static bool IsUnset(Quaternion q)
	{
		return q.x == 0f && q.y == 0f && q.z == 0f && q.w == 0f;
	}
}
