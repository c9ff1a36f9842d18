/*
 * Turns mouse and touch input into player actions, but only in the NORMAL scene. A left release on
 * ground walks there; on an enemy it attacks or approaches; on an NPC it talks or approaches. A
 * right release guards. Holding the left button for 0.2 s turns dragging into camera rotation and
 * blocks taps. move only stores a target; moveLoop walks the CharacterController toward it each
 * frame. An attack needs a full CommandGauge and restarts it at the character's attack speed.
 */
using UnityEngine;

public class MoveByPlayer : MonoBehaviour
{
	bool move_on = false;
	Vector3 move_pos = Vector3.zero;
	Vector3 moveLoop_gatagata_lastPos = Vector3.zero;
	float moveLoop_gatagata = 0;
	/// <summary>
	/// A world distance, compared between the player's and the target's positions.
	/// </summary>
	public float attack_range = 1;
	float move_speed = 8;
	
	bool swipe_on = false;
	Vector2 swipe_lastpos = Vector2.zero;
	/// <summary>
	/// Seconds the left button must be held before a drag counts as a swipe.
	/// </summary>
	float swipe_time = 0.2f;
	float swipe_c = 0;
	
	float cameraRotation_speed = 50;
	/// <summary>
	/// On Android this replaces cameraRotation_speed for the rest of the object's life.
	/// </summary>
	float cameraRotation_speed_android = 2;
	
	MyWork w;
	GameData gd;
	public CameraCtr cameractr;
	public CommandGauge gauge;
	public Battle.Battle battle;
	MapChara mapchara;
	NavMeshAgent agent;
	Transform tra;

	void Start ()
	{
		w = new MyWork ();
		gd = GameObject.Find ("GameData").GetComponent<GameData> ();
		tra = transform;
		agent = gameObject.GetComponent<NavMeshAgent> ();
		mapchara = gameObject.GetComponent<MapChara> ();
		gauge.offButton ();
		gauge.gaugeStart (mapchara.cdata.getAttackSpeed (mapchara.type));
	}
	
	void Update ()
	{
		// moveTapLoop reads swipe_on before swipe clears it on the release frame, so releasing a
		// drag is not taken as a tap.
		moveTapLoop ();
		swipe ();
		moveLoop ();
		guardButtonLoop ();
	}

	void guardButtonLoop ()
	{
		if (!Game.GameCtr.isScene (Game.GameCtr.Scene.NORMAL))
			return;
		if (!Input.GetMouseButtonUp (1))
				return;
		if (swipe_on)
				return;
		if (w.IsPointerOverUIObject ())
				return;

		battle.button_guard ();
	}

	void moveTapLoop ()
	{
		if (!Game.GameCtr.isScene (Game.GameCtr.Scene.NORMAL))
				return;
		if (!Input.GetMouseButtonUp (0))
				return;
		if (swipe_on)
				return;

		// Taps over UI never reach the map.
		if (w.IsPointerOverUIObject ()) {
				return;
		}

		if (playerTapChara ()) {
				return;
		}
		
		
		// Only hits on the "Ground" layer that are tagged "Jimen" move the player; a marker spawns
		// 0.2 above the hit point.
		RaycastHit hit = w.hitRay (Input.mousePosition, "Ground");
		if (hit.transform != null && hit.transform.tag.Equals ("Jimen")) {
				move (hit.point);
				Vector3 ef_pos = hit.point;
				ef_pos.y += 0.2f;
				w.loadInstantiate ("Prefabs/Map/MovePoint", null, ef_pos);
		}
	}

	/// <summary>
	/// Returns true when the tap was used on a character, which stops the ground move. NPCs that
	/// start on HIT fall through to the ground move. In range, an NPC starts its script by
	/// selection; out of range the player walks to a point at EVENT_RANGE from it.
	/// </summary>
	bool playerTapChara ()
	{
		if (!Game.GameCtr.isScene (Game.GameCtr.Scene.NORMAL))
				return false;
		if (w.IsPointerOverUIObject ())
				return false;
		if (!Input.GetMouseButtonUp (0))
				return false;
		RaycastHit hit = w.hitRay (Input.mousePosition, "Enemy");
		if (hit.transform != null && hit.transform.tag.Equals ("Chara")) {
				MapChara enemy = hit.transform.gameObject.GetComponent<MapChara> ();
				if (enemy.type != MapChara.Type.ENEMY)
						return false;
				float dist = Vector3.Distance (gameObject.transform.position, hit.transform.position);
				if (dist <= attack_range) {
			// With the gauge not full, the tap is used up with no attack.
			if(!gauge.isMax())	return true;
						playerAttack (enemy);
						gd.useCombo ();
						CommandGauge.upValue ();
				} else {
						gd.seSelect ();
						// Out of range, the player walks to the point at attack_range from the
						// enemy, and the enemy gets a target icon.
						move (MapChara.calcPosAttackRange (gameObject.transform.position, hit.transform.position, attack_range));
						enemy.efTargetIcon ();
				}
				return true;
		} else {
				hit = w.hitRay (Input.mousePosition, "Event");
				if (hit.transform != null) {
						MapChara ob = hit.transform.gameObject.GetComponent<MapChara> ();
						if (ob.type != MapChara.Type.NPC)
								return false;
						if (ob.gameObject.GetComponent<EventSys.Object> ().startType == EventSys.Object.StartType.HIT)
				return false;
				
						
						float dist = Vector3.Distance (gameObject.transform.position, hit.transform.position);
						gd.seSelect ();
						if (dist <= Map.Map.EVENT_RANGE) {
								EventSys.ScriptCtr.startScriptBySelect (hit.transform.gameObject.GetComponent<EventSys.Object> ());
						} else {
								move (MapChara.calcPosAttackRange (gameObject.transform.position, hit.transform.position, Map.Map.EVENT_RANGE));
								ob.efTargetIcon ();
						}
						return true;
				}
		}
		return false;
	}

	public void playerAttack (MapChara  target)
	{
		if (target == null)
				return;
		gd.s.se ("sound/se/Game/attack");
		// Restarting the gauge makes the next tap attack wait until it fills again.
		gauge.gaugeStart (mapchara.cdata.getAttackSpeed (mapchara.type));
		mapchara.anime_frontStep (target.transform.position);
		mapchara.particle_attack (target.transform.position);	
		target.damage (mapchara,target,mapchara.calcDamage (mapchara, target));
		target.blink ();
	}

	/// <summary>
	/// The Vector2 is read as x and z.
	/// </summary>
	public void move (Vector2 pos)
	{
		move (new Vector3 (pos.x, tra.position.y, pos.y));
	}

	/// <summary>
	/// y is set to the current height so the move is horizontal.
	/// </summary>
	public void move (Vector3 pos)
	{
		move_on = true;
		pos.y = tra.position.y;
		move_pos = pos;
	}

	public void move (MyWork.Direction dir)
	{
		Vector3 pos = tra.position;
		pos.x += MyWork.Dir.x (dir);
		// Grid y is negated to get world z.
		pos.z += -MyWork.Dir.y (dir);
		move (pos);
	}

	public void moveStop ()
	{
		move_on = false;
	}

	/// <summary>
	/// Moves at 8 units per second. It stops when the remaining distance is under one frame's step
	/// (about 0.133 at 60 fps) and does not snap onto the exact target.
	/// </summary>
	void moveLoop ()
	{
		if (!move_on)
				return;

		// Puts y back on basePosY when it has drifted by 0.01 or more.
		if (Mathf.Abs (tra.position.y - mapchara.basePosY) >= 0.01f) {
				Vector3 fixPosY = tra.position;
				fixPosY.y = mapchara.basePosY;
				tra.position = fixPosY;
		}
		mapchara.charaC.Move ((move_pos - tra.position).normalized * move_speed * Time.deltaTime);
		
		if (Vector3.Distance (tra.position, move_pos) < move_speed * Time.deltaTime) {
				
				move_on = false;
				mapchara.charaC.Move (Vector3.zero);
		}
	}

	void OnCollisionEnter (Collision col)
	{
		if (col.gameObject.tag.Equals ("Chara")) {
		}
	}

	void ef (Vector3 pos)
	{
		GameObject obj = (GameObject)(Instantiate (w.loadR ("Particles/Ef_tap"))); 
		obj.transform.localScale = Vector3.one;
		Vector3 efPos = pos;
		efPos.y = obj.transform.position.y;
		obj.transform.position = efPos;
		obj.SetActive (true);

	}

	/// <summary>
	/// Releasing the button or pointing at UI resets everything. After 0.2 s of holding, each frame
	/// compares the mouse with the last frame's position, and only the larger axis is used. A zero
	/// last position means no sample yet, so the first frame only records.
	/// </summary>
	void swipe ()
	{
		if (!Input.GetMouseButton (0) || w.IsPointerOverUIObject ()) {
				swipe_c = 0;
				swipe_lastpos = Vector2.zero;
				swipe_on = false;
				return;
		}
		swipe_c += Time.deltaTime;
		if (swipe_c < swipe_time) {
				return;
		}
		swipe_on = true;
		if (swipe_lastpos != Vector2.zero) {
				Vector2 pos = (Vector2)Input.mousePosition - swipe_lastpos;
				if (Mathf.Abs (pos.x) > Mathf.Abs (pos.y)) {
						cameraRotation (pos.x, 0);
				} else {
						cameraRotation (0, pos.y);
				}
		}
		swipe_lastpos = Input.mousePosition;
	}

	void cameraRotation (float horizontal, float vertical)
	{
		if (Application.platform == RuntimePlatform.Android) {
				cameraRotation_speed = cameraRotation_speed_android;
		}
		// Horizontal wins, so each frame rotates on one axis only.
		if (horizontal != 0) {
				cameractr.aroundChara (horizontal * cameraRotation_speed);
		} else if (vertical != 0) {
				cameractr.aroundCharaVertical (vertical * cameraRotation_speed);
		}


	}
	
}
