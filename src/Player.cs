/*
 * Drives one jetpack fighter from its numbered input axes and button. Each frame it picks one
 * mode. While an attack timer runs, input is ignored. While shocked, button presses count down to
 * recovery. While touching a map wall, presses launch a wall jump. Otherwise the stick sets the
 * velocity directly and a press starts an attack. Damage, suction, bounce and death enter from
 * outside through the public methods, and those methods share the attack timer, shock counter and
 * wall state with Update.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{

	/// <summary>
	/// Selects the "PlayerNButton", "PlayerNHorizontal" and "PlayerNVertical" input names and the
	/// keyboard fallback set. An odd index makes blood green.
	/// </summary>
	public int playerIndex;
	public Transform partsContainer;
	public Transform fist;
	public Transform jetpack;
	public Transform jetpackParticles;
	public Transform smokeParticles;
	public Transform wallLeftIndicator;
	public Transform wallRightIndicator;
	public Transform textPlacement;

	/// <summary>
	/// Player position minus text position, recorded once in Awake, so the text can be put back at
	/// the same relative spot later.
	/// </summary>
	Vector3 textPlacementOffset;
	public Sprite aimForTheHead;
	public Sprite chowder;
	public Sprite cryosleep;
	public Sprite headshot;

	Animator animator;
	/// <summary>
	/// Is -1 when the left indicator overlaps a "map" collider, 1 for the right one and 0 for
	/// neither.
	/// </summary>
	int walled;
	/// <summary>
	/// Counts down in scaled seconds from jetpackDuration. Any value above zero means an attack is
	/// in progress.
	/// </summary>
	float attackingTimer;
	/// <summary>
	/// The number of button presses still needed to leave the shocked state. While it is above
	/// zero, wall checks and normal steering are suspended.
	/// </summary>
	int shockedCounter;
	SpriteRenderer jetpackRenderer;
	JetpackParticlesEmitter jetpackParticlesEmitter;
	JetpackParticlesEmitter smokeParticlesEmitter;

	Vector2 analogNormalized;
	float analogAngle;
	bool playerButtonDown;
	bool playerButtonUp;
	/// <summary>
	/// Scales the attack force by how far the player is below the camera.
	/// </summary>
	float jetpackPowerDistanceMultiplier;

	void Awake()
	{
		textPlacementOffset = transform.position - textPlacement.position;
		animator = partsContainer.GetComponent<Animator>();
		jetpackRenderer = jetpack.GetComponent<SpriteRenderer>();
		jetpackParticlesEmitter = jetpackParticles.GetComponent<JetpackParticlesEmitter>();
		smokeParticlesEmitter = smokeParticles.GetComponent<JetpackParticlesEmitter>();
	}

	void Update()
	{
		if (Map.intro) return;

		// The volume is reset every frame: 0.7 during an attack, 0.3 while jetpack particles emit,
		// otherwise silent.
		jetpack.audio.volume = 0;
		if (attackingTimer > 0) jetpack.audio.volume = 0.7f;
		else if (jetpackParticles.particleSystem.enableEmission) jetpack.audio.volume = 0.3f;

		// Half the height gap between camera and player, clamped to 1..1.75. A gap of 3 gives 1.5,
		// a gap of 5 gives 2.5 and is clamped to 1.75, and a player above the camera gives 1.
		jetpackPowerDistanceMultiplier = Mathf.Max(1, Mathf.Min(1.75f, (Camera.main.transform.position.y - transform.position.y) / 2));

		playerButtonDown = Input.GetButtonDown("Player" + playerIndex + "Button");
		playerButtonUp = Input.GetButtonUp("Player" + playerIndex + "Button");

		// Skipped while shocked, so hits and suction do not get cancelled by snapping to a wall.
		if (shockedCounter <= 0) CheckWalledState();

		jetpackRenderer.color = jetpackParticles.particleSystem.enableEmission ? Color.red : Color.white;

		if (attackingTimer > 0)
		{
			attackingTimer -= Time.deltaTime;
			// When the attack expires on its own, the remaining launch speed is halved. An attack
			// ended by a wall or a hit instead keeps its speed.
			if (attackingTimer <= 0)
			{
				FinishAttack();
				rigidbody2D.velocity /= 2;
			}

		} else
		{
			CheckJetpackAngle();

			// Shock takes priority over wall state, and wall state takes priority over free
			// floating.
			if (shockedCounter > 0) UpdateShockedInput();
			else if (walled != 0) UpdateWalledInput();
			else UpdateNotWalledInput();
		}
	}

	void CheckJetpackAngle()
	{
		analogNormalized = new Vector2(Input.GetAxis("Player" + playerIndex + "Horizontal"), Input.GetAxis("Player" + playerIndex + "Vertical")).normalized;
		// Keys are used only when the stick reads exactly zero.
		if (analogNormalized.x == 0 && analogNormalized.y == 0) analogNormalized = SecondaryJetpackControl();

		// Vector2.Angle is unsigned (0..180), so the sign comes from y. For example, a stick at
		// (0,1) gives 90, which becomes -90.
		analogAngle = Vector2.Angle(new Vector2(1, 0), analogNormalized);
		if (analogNormalized.y > 0) analogAngle = -analogAngle;

		jetpack.rotation = Quaternion.Euler(new Vector3(0, 0, analogAngle));
	}

	Vector2 SecondaryJetpackControl()
	{
		Vector2 keyDir = new Vector2(0, 0);

		if (playerIndex == 0) {
			if (Input.GetKey(KeyCode.W)) keyDir.y = 1;
			else if (Input.GetKey(KeyCode.S)) keyDir.y = -1;
			// The A and Left keys give +x and D and Right give -x, matching the stick before the
			// callers negate x.
			if (Input.GetKey(KeyCode.A)) keyDir.x = 1;
			else if (Input.GetKey(KeyCode.D)) keyDir.x = -1;
		}

		if (playerIndex == 1) {
			if (Input.GetKey(KeyCode.UpArrow)) keyDir.y = 1;
			else if (Input.GetKey(KeyCode.DownArrow)) keyDir.y = -1;
			if (Input.GetKey(KeyCode.LeftArrow)) keyDir.x = 1;
			else if (Input.GetKey(KeyCode.RightArrow)) keyDir.x = -1;
		}

		return keyDir;
	}

	void CheckWalledState()
	{
		// Every collider at each indicator point is checked. Only ones tagged "map" count as a
		// wall.
		Collider2D[] leftChecks = Physics2D.OverlapPointAll(wallLeftIndicator.position);
		Collider2D[] rightChecks = Physics2D.OverlapPointAll(wallRightIndicator.position);
		bool walledChanged = false;

		// The left side is tested first, so touching both walls reports -1.
		foreach(Collider2D c in leftChecks) {
			if (c!=null && c.tag=="map") {
				walled = -1;
				partsContainer.rotation = new Quaternion();
				jetpackParticlesEmitter.SetAutomaticEmission(false);
				SetAnimation("walledLeft");
				// Hitting a wall mid-attack ends the attack, with sound and shake.
				if (attackingTimer > 0) {
					FinishAttack();
					GameAudio.playSound("sciana");
					ShakeControl.Shake(new SimpleShake(0.5f, 0.1f, true));
				}
				walledChanged = true;
				break;
			}
		}

		// The right side is only considered when the left found no wall.
		if (!walledChanged) {
			foreach(Collider2D c in rightChecks) {
				if (c!=null && c.tag=="map") {
					walled = 1;
					partsContainer.rotation = new Quaternion();
					jetpackParticlesEmitter.SetAutomaticEmission(false);
					SetAnimation("walledRight");
					if (attackingTimer > 0) {
						FinishAttack();
						GameAudio.playSound("sciana");
						ShakeControl.Shake(new SimpleShake(0.5f, 0.1f, true));
					}
					walledChanged = true;
					break;
				}
			}
		}

		// Runs every frame with no wall, so the not-walled animation flags are reasserted each
		// time.
		if (!walledChanged) {
			walled = 0;
			SetAnimation("notWalled");
		}
	}

	void UpdateShockedInput()
	{
		// Each press gives a weak push along the mirrored stick and uses up one click. For
		// example, after ImpactDamage sets 5, the fifth press restores the upright rotation, zero
		// spin and the default physics material.
		if (playerButtonDown) {
			smokeParticlesEmitter.SingleEmission();

			Vector2 flippedAnalog = analogNormalized;
			flippedAnalog.x = -flippedAnalog.x;
			rigidbody2D.AddForce(flippedAnalog * Singleton<Players>.instance.hurtedJetpackPower);
			shockedCounter--;

			if (shockedCounter == 0) {
				SetAnimation("notHurted");
				transform.rotation = new Quaternion();
				rigidbody2D.angularVelocity = 0;
				collider2D.sharedMaterial = Singleton<Players>.instance.defaultMaterial;
			} else {
				GameAudio.playSound("jetpack not");
			}
		}
	}

	void UpdateWalledInput()
	{
		// A wall jump is only an impulse, so gravity and physics keep acting afterwards. Emission
		// is turned on again, having been turned off on contact with the wall.
		if (playerButtonDown) {
			Vector2 flippedAnalog = analogNormalized;
			flippedAnalog.x = -flippedAnalog.x;
			rigidbody2D.AddForce(flippedAnalog * Singleton<Players>.instance.wallJumpPower);
			jetpackParticlesEmitter.SetAutomaticEmission(true);
			jetpackParticlesEmitter.SingleEmission();
		}
	}

	void UpdateNotWalledInput()
	{
		Vector2 flippedAnalog = analogNormalized;
		flippedAnalog.x = -flippedAnalog.x;
		// Velocity is overwritten every frame, not added to, so floating ignores momentum.
		rigidbody2D.velocity = flippedAnalog * Singleton<Players>.instance.floatingSpeed;
		jetpackParticlesEmitter.SetAutomaticEmission(flippedAnalog.magnitude != 0);

		// A press with the stick centred does nothing, so an attack always has a direction.
		if (playerButtonDown && flippedAnalog != Vector2.zero) {
			StartAttack();
		}
	}

	public void StartAttack()
	{
		// do not use flippedAnalog (flipped only during update)

		Vector2 flippedAnalog = analogNormalized;
		flippedAnalog.x = -flippedAnalog.x;

		// Velocity is cleared first so the impulse alone decides the launch.
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.AddForce(flippedAnalog * Singleton<Players>.instance.jetpackPower * jetpackPowerDistanceMultiplier);
		// The body is turned 90 degrees from the jetpack angle to face the dash direction.
		partsContainer.rotation = Quaternion.Euler(new Vector3(0, 0, analogAngle + 90));
		jetpack.rotation = Quaternion.Euler(new Vector3(0, 0, analogAngle));
		SetAnimation("attacking");
		attackingTimer = Singleton<Players>.instance.jetpackDuration;
	}

	public void FinishAttack()
	{
		SetAnimation("notAttacking");
		attackingTimer = 0;
	}

	/// <summary>
	/// Called by PlayerPart hits. Starts the shock state with clicksToUnlockJetpack presses, swaps
	/// to the hurt material and adds spin.
	/// </summary>
	public void ImpactDamage(Vector2 force, bool shake = true)
	{
		rigidbody2D.AddForce(force);

		SetAnimation("hurted");
		shockedCounter = Singleton<Players>.instance.clicksToUnlockJetpack;
		if (shake) ShakeControl.Shake(new SimpleShake(0.5f, 0.5f, true), true);

		float startAngular = force.magnitude;

		collider2D.sharedMaterial = Singleton<Players>.instance.hurtedMaterial;

		// The spin grows by the force's magnitude in the direction already spinning, with zero
		// counted as positive. For example, a force of (300,400) has magnitude 500, so an angular
		// velocity of -20 becomes -520.
		if (rigidbody2D.angularVelocity >= 0) rigidbody2D.angularVelocity += startAngular;
		else rigidbody2D.angularVelocity -= startAngular;

		jetpackParticlesEmitter.SetAutomaticEmission(false);
	}

	public void DeathBy(string type)
	{
		bool explode = true;
		// The animator is disabled so it stops overriding part transforms before the slow motion
		// and the break-up.
		partsContainer.GetComponent<Animator>().enabled = false;

		if (type == "headshot") {
			GameAudio.playSound("headshot!");
			ShowText(3, 2);
		}
		if (type == "frozen") {
			Transform frozenBlock = (Instantiate(Singleton<Players>.instance.frozenBlock, transform.position, new Quaternion()) as GameObject).transform;
			frozenBlock.parent = transform;
			// A frozen player keeps its parts and tumbles inside the ice block instead of
			// exploding.
			explode = false;

			rigidbody2D.angularVelocity = Random.Range(-50f, 50f);
			rigidbody2D.velocity *= 2;

			GameAudio.playSound("zamarzanie 1");
			GameAudio.playSound("cryo-sleep!");
			ShowText(2, 2);
		}
		if (type == "herringed") {
			GameAudio.playSound("chowder!");
			GameAudio.playSound(playerIndex + "agony");
			ShowText(1, 2);
		}

		// Removal is deferred to the coroutine, so the object lives through the slow motion.
		StartCoroutine(DeathCoroutine(explode));
	}

	IEnumerator DeathCoroutine(bool explode)
	{
		float baseSlowMo = 0.025f;

		float lastCameraSize = Camera.main.orthographicSize;
		Vector3 lastCameraPosition = Singleton<Players>.instance.cameraContainer.position;
		float destinedCameraSize = 3;
		Vector3 destinedCameraPosition = transform.position;

		// Time.time is scaled, so at timeScale 0.05 the 0.025 s zoom lasts about 0.5 s of real
		// time and the 0.1 s hold about 2 s. Dividing fixedDeltaTime by 20 keeps the number of
		// physics steps per real second the same.
		Time.fixedDeltaTime /= 20;
		Time.timeScale = 0.05f;
		float slowmoTime = Time.time + baseSlowMo;
		while(Time.time < slowmoTime)
		{
			// The camera lerps toward size 3 at the death point. Players.Update does not move the
			// camera while timeScale is not 1, so this coroutine has sole control of it.
			Camera.main.orthographicSize = Mathf.Lerp(lastCameraSize, destinedCameraSize, 1 - (slowmoTime-Time.time)/baseSlowMo);
			Singleton<Players>.instance.cameraContainer.position = Vector3.Lerp(lastCameraPosition, destinedCameraPosition, 1 - (slowmoTime-Time.time)/baseSlowMo);
			yield return null;
		}
		slowmoTime = Time.time + 4*baseSlowMo;
		while(Time.time < slowmoTime)
		{
			yield return null;
		}
		// Restores the previous time settings exactly, by multiplying fixedDeltaTime back by 20.
		Time.timeScale = 1;
		Time.fixedDeltaTime *= 20;

		if (explode) Explode();

		Singleton<Players>.instance.RemovePlayer(playerIndex);
		Destroy(gameObject);
	}

	void Explode()
	{
		// The children are copied first because reparenting each one changes partsContainer's
		// child list while it is being walked.
		Transform[] allChildren = new Transform[partsContainer.childCount];
		for (int i=0; i<partsContainer.childCount; i++) allChildren[i] = partsContainer.GetChild(i);

		Rigidbody2D addedRigidbody;
		float force = 1000;
		foreach(Transform child in allChildren) {
			child.parent = Singleton<Spawner>.instance.garbage;

			// Each detached part gets its own body with doubled gravity and a random push of up to
			// 1000 on each axis.
			addedRigidbody = child.gameObject.AddComponent<Rigidbody2D>();
			addedRigidbody.gravityScale *= 2;
			addedRigidbody.AddForce(new Vector2(Random.Range(-1f, 1), Random.Range(-1f, 1)) * force);

			// The tag is cleared and the layer set to 0 so debris no longer matches the
			// "playerNparts" layers or part tags used for damage.
			child.tag = string.Empty;
			child.gameObject.layer = 0;
			if (child.collider2D != null) {
				child.collider2D.enabled = false;
			}
		}
		Singleton<Spawner>.instance.SingleBloodExplosion(transform.position, partsContainer.FindChild("body"), playerIndex % 2 == 1);
		GameAudio.playSound("explosion");
	}

	/// <summary>
	/// Maps a logical state to animator bools. Entering a wall or hurt state also clears
	/// "attacking". Unknown names change nothing.
	/// </summary>
	void SetAnimation(string name)
	{
		switch(name) {
		case "notWalled":
			animator.SetBool("walledLeft", false);
			animator.SetBool("walledRight", false);
			break;
		case "walledLeft":
			animator.SetBool("walledLeft", true);
			animator.SetBool("walledRight", false);
			animator.SetBool("attacking", false);
			break;
		case "walledRight":
			animator.SetBool("walledLeft", false);
			animator.SetBool("walledRight", true);
			animator.SetBool("attacking", false);
			break;
		case "notAttacking":
			animator.SetBool("attacking", false);
			break;
		case "attacking":
			animator.SetBool("attacking", true);
			break;
		case "notHurted":
			animator.SetBool("hurted", false);
			break;
		case "hurted":
			animator.SetBool("walledLeft", false);
			animator.SetBool("walledRight", false);
			animator.SetBool("attacking", false);
			animator.SetBool("hurted", true);
			break;
		}
	}

	/// <summary>
	/// Starts a shock of clicksToUnlockSucking presses and pushes along dir with the full
	/// suckingForce.
	/// </summary>
	public void Suck(Vector2 dir)
	{
		shockedCounter = Singleton<Players>.instance.clicksToUnlockSucking;
		rigidbody2D.AddForce(dir * Singleton<Players>.instance.suckingForce);
		SetAnimation("hurted");
		jetpackParticlesEmitter.SetAutomaticEmission(false);
	}

	/// <summary>
	/// Only refreshes a shock that is still active, with half the force. A player who has already
	/// clicked free is not pulled again until Suck is called.
	/// </summary>
	public void SuckUpdate(Vector2 dir)
	{
		if (shockedCounter > 0) {
			shockedCounter = Singleton<Players>.instance.clicksToUnlockSucking;
			rigidbody2D.AddForce(dir * (Singleton<Players>.instance.suckingForce / 2));
		}
	}

	public void Bounce(Vector2 dir)
	{
		shockedCounter = Singleton<Players>.instance.clicksToUnlockBounce;
		// dir is normalized, so the push always equals bounceForce whatever length dir has.
		Vector2 bounce = dir.normalized * Singleton<Players>.instance.bounceForce;
		rigidbody2D.AddForce(bounce);
		SetAnimation("hurted");
		jetpackParticlesEmitter.SetAutomaticEmission(false);

		float startAngular = bounce.magnitude;

		collider2D.sharedMaterial = Singleton<Players>.instance.hurtedMaterial;

		if (rigidbody2D.angularVelocity >= 0) rigidbody2D.angularVelocity += startAngular;
		else rigidbody2D.angularVelocity -= startAngular;
	}

	/// <summary>
	/// Forces a straight-up launch with the multiplier at 10, then sets it back to 1. Update
	/// recomputes the multiplier on the next frame anyway.
	/// </summary>
	public void Engage()
	{
		analogNormalized = new Vector2(0, 1);

		analogAngle = Vector2.Angle(new Vector2(1, 0), analogNormalized);
		if (analogNormalized.y > 0) analogAngle = -analogAngle;

		jetpack.rotation = Quaternion.Euler(new Vector3(0, 0, analogAngle));

		jetpackPowerDistanceMultiplier = 10;
		StartAttack();
		jetpackPowerDistanceMultiplier = 1;
		jetpackParticlesEmitter.SetAutomaticEmission(true);
	}

	/// <summary>
	/// Indices 0 to 3 select a sprite. Any other value shows nothing while the coroutine still
	/// runs.
	/// </summary>
	public void ShowText(int which, float duration = 2)
	{
		Sprite sprite = null;
		if (which == 0) sprite = aimForTheHead;
		if (which == 1) sprite = chowder;
		if (which == 2) sprite = cryosleep;
		if (which == 3) sprite = headshot;

		textPlacement.GetComponent<SpriteRenderer>().sprite = sprite;
		StartCoroutine(TextCoroutine(duration));
	}

	IEnumerator TextCoroutine(float duration)
	{
		float destTime = Time.time + duration;
		while(Time.time < destTime)
		{
			// Each frame the text's rotation is set to the negative of the player's z angle, and
			// it is moved back to its stored offset from the player.
			textPlacement.rotation = new Quaternion();
			textPlacement.Rotate(new Vector3(0, 0, -transform.rotation.eulerAngles.z));
			textPlacement.position = transform.position - textPlacementOffset;
			yield return null;
		}
		textPlacement.GetComponent<SpriteRenderer>().sprite = null;
	}

	public bool IsAttacking()
	{
		return attackingTimer > 0;
	}

	public bool IsInShock()
	{
		return shockedCounter > 0;
	}
}
