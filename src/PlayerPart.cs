/*
 * Handles the body parts of a Player. Only the right hand of an attacking player deals damage, and
 * only when it touches another player's part layer. The part that is hit loses its armor on the
 * first hit, and later hits add blood and extra force, with a head hit killing the player.
 */
using UnityEngine;

public class PlayerPart : MonoBehaviour
{

	[HideInInspector] public Player playerScript;
	Transform armorChild;

	void Awake()
	{
		// Expects each part to sit two levels under the Player (inside partsContainer) and to have
		// its armor sprite as child 0.
		playerScript = transform.parent.parent.GetComponent<Player>();
		armorChild = transform.GetChild(0);
		armorChild.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (!IsAnotherPlayer(LayerMask.LayerToName(col.collider.gameObject.layer))) return;

		if (playerScript.IsAttacking() && name == "handR") {
			if (col.collider != null && col.collider.GetComponent<PlayerPart>() != null && col.contacts.Length > 0)
				col.collider.GetComponent<PlayerPart>().Damage(playerScript.rigidbody2D.velocity.normalized, col.contacts[0]);
			// Any contact with another player's part ends the attack, even when no damage could be
			// applied.
			playerScript.FinishAttack();
		}
	}

	bool IsAnotherPlayer(string layer) {
		bool isConflict = false;

		// Checks layers "player0parts" to "player3parts", skipping the part's own index, so parts
		// of the same player never hit each other.
		for (int i=0; i<4; i++) {
			if (i==playerScript.playerIndex) continue;
			if (layer == "player"+i+"parts") isConflict = true;
		}

		return isConflict;
	}

	public void Damage(Vector2 impactDirection, ContactPoint2D contactPoint)
	{
		// The base force comes from the part's tag: the head, body or limb value from Players.
		float damage = Singleton<Players>.instance.GetPartImpact(tag);

		// The armor is still attached while it is this part's child. It breaks off once: it gains
		// physics, is thrown back along the impact and is moved to garbage.
		if (armorChild.parent == transform) {
			Rigidbody2D rigidbody = armorChild.gameObject.AddComponent<Rigidbody2D>();
			rigidbody.AddForce(-impactDirection * 200);
			armorChild.gameObject.AddComponent<BoxCollider2D>();
			armorChild.parent = Singleton<Spawner>.instance.garbage;
			playerScript.ImpactDamage(impactDirection * damage);
			GameAudio.playSound("armorBreak");
		} else {
			// Without armor, the force is multiplied. With the default values, an unarmored body
			// takes 500 × 2 = 1000.
			damage *= Singleton<Players>.instance.withoutArmorMultipler;
			Singleton<Spawner>.instance.SingleBloodSpread(contactPoint.point, transform, -impactDirection, playerScript.playerIndex % 2 == 1);
			if (name == "head") {
				playerScript.DeathBy("headshot");
				GameAudio.playSound(playerScript.playerIndex + "damage");
			} else GameAudio.playSound("krwawy cios");

			playerScript.ImpactDamage(impactDirection * damage, false);
		}
	}
}
