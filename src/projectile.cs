using System.Collections;
using UnityEngine;

/// <summary>
/// The player's missile ("Cannonball 1"). mouseTouch.shoot sets who fired it and whether its
/// ProjectileJoystick steers. Its flight time runs out after a while (the joystick then stops the
/// thrust) and it is removed a little later if it hit nothing. On its first collision it sets off
/// the firing player's handlers at the contact point and is removed.
/// </summary>
public class projectile : MonoBehaviour
{
	/// <summary>
	/// The player's mouseTouch.buttons: the missile's joystick steering is on only when set.
	/// </summary>
	public bool buttonControl;
	/// <summary>
	/// The player that fired (the object with mouseTouch).
	/// </summary>
	public GameObject target;
	/// <summary>
	/// Set once the flight time is over.
	/// </summary>
	public bool timeisup;

	private float flightTime = 6f;
	private float removeDelay = 3f;
	private bool exploded;

	void Start()
	{
		ProjectileJoystick joystick = GetComponent<ProjectileJoystick>();
		if (joystick != null)
			joystick.enabled = buttonControl;
		StartCoroutine(flight());
	}

	private IEnumerator flight()
	{
		yield return new WaitForSeconds(flightTime);
		timeisup = true;
		yield return new WaitForSeconds(removeDelay);
		Destroy(gameObject);
	}

	void OnCollisionEnter(Collision collision)
	{
		if (exploded)
			return;
		GameObject hit = collision.gameObject;
		mouseTouch player = target != null ? target.GetComponent<mouseTouch>() : null;
		// The missile starts just above the player that fired it, so touching the player is no hit.
		if (player != null && hit.GetComponentInParent<mouseTouch>() == player)
			return;
		exploded = true;
		// Removed at the end of the frame, whatever the handlers below meet.
		Destroy(gameObject);

		Vector3 point = transform.position;
		if (collision.contacts != null && collision.contacts.Length > 0)
			point = collision.contacts[0].point;

		if (player != null)
		{
			bool multiplayer = player.gametypemultiplayer;
			switch (hit.tag)
			{
				case "hus":
				case "tak":
					// explosion is the player's debris coroutine; the message starts it.
					target.SendMessage("explosion", hit, SendMessageOptions.DontRequireReceiver);
					break;
				case "minaret":
					player.ShowSpark(hit);
					if (multiplayer)
						player.broadcastDecreaseMinaret(hit.transform.position);
					break;
				case "enemy":
					// Network avatars are named by participant id, which the hit message needs.
					enemy rival = hit.GetComponentInParent<enemy>();
					string rivalName = hit.name;
					if (rival != null)
					{
						rival.freeze();
						rivalName = rival.gameObject.name;
					}
					else
					{
						hit.SendMessageUpwards("freeze", SendMessageOptions.DontRequireReceiver);
					}
					player.enemiesShot = player.enemiesShot + 1;
					if (multiplayer)
						player.broadcastHitByMissile(rivalName);
					break;
			}

			// The submarines of the Baltic level, for checkAchievements.
			switch (hit.name)
			{
				case "sub1":
					player.sub1 = true;
					break;
				case "sub2":
					player.sub2 = true;
					break;
				case "sub3":
					player.sub3 = true;
					break;
			}

			// The blast comes last, so what was hit has had its effect whatever the blast meets.
			player.multiExplosion(point);
			if (multiplayer)
				player.broadcastExplosion(point);
		}
	}
}
