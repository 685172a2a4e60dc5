/*
 * Places a marker from a 4x4 tracking matrix and shows a coloured glow by overlaying a transparent
 * copy of its "Object" child. Outside camera mode it adds a DragObject and raises the marker while
 * it is pressed, hovered, or connected to a picked marker, then may slide it back after the drop.
 * changeGlow picks a colour, bumps glowVersion and starts glowing, which hands off to unGlowing or
 * blinking. reset leaves behind an InactiveAnimation copy, which positioning cleans up when
 * tracking resumes. Contacts with other markers are kept in activeCollisions for IsCollideWith.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Marker : MonoBehaviour {

	public InstrumentType type;
	public int markerId;
	/// <summary>
	/// Multiplied by GameStatic.scale in Start, so the inspector value is in unscaled units.
	/// </summary>
	[Range(0, 10)]
	public float connectionAddition;
	public Tracker tracker;
	public GameObject Tex;
	public Material glowMaterial;

	/// <summary>
	/// One material, cloned from glowMaterial on the first glow and assigned to every renderer of
	/// glowDuplicate, so fading its colour fades the whole overlay.
	/// </summary>
	private Material usedMaterial;
	private Background bg;
	private TextManager tm;
	private bool flipHorizontal;
	private Vector3 startPosition;
	private bool act;
	private PrepareObject prepareObject;
	private DragObject uido;
	private Renderer shadow;
	/// <summary>
	/// Loop flag for blinking; clearing it ends that coroutine on its next frame.
	/// </summary>
	private bool canBlink = false;
	private bool isVisible;
	private Vector3 v3;
	private Color gc;
	private Color goodColor = new Color(0f, 1f, 0f, 1f);
	private Color startGoodColor = new Color(0f, 1f, 0f, 1f);
	private Color badColor = new Color(1f, 0f, 0f, 1f);
	private Color startBadColor = new Color(1f, 0f, 0f, 1f);
	private Color noneColor = new Color(1f, 1f, 1f, 0f);
	private Color startNoneColor = new Color(1f, 1f, 1f, 0f);
	/// <summary>
	/// Last applied state; changeGlow returns early when asked for the same state again.
	/// </summary>
	private GlowState glowState = GlowState.NONE;
	private Color shadowShowColor = new Color(0f, 0f, 0f, 0.7f);
	private Color shadowHideColor = new Color(0f, 0f, 0f, 0.3f);

	/// <summary>
	/// Markers now touching this one, each listed once.
	/// </summary>
	private List<Marker> activeCollisions = new List<Marker>();
	private bool canBeGlow = true;
	/// <summary>
	/// Overlay copy of the Object child; null whenever no glow is shown.
	/// </summary>
	private GameObject glowDuplicate = null;
	/// <summary>
	/// Copy left behind by reset; only one exists at a time, and unlinkDuplicat forgets it.
	/// </summary>
	private GameObject duplicat = null;
	private Dictionary<Renderer, Color> startMaterials = new Dictionary<Renderer, Color>();
	/// <summary>
	/// Each changeGlow increments this; glowing and unGlowing capture it and stop once it differs.
	/// </summary>
	private int glowVersion = 0;
	private Transform obj;

	/// <summary>
	/// uped is a per-frame request set by a connected picked marker in Update and cleared in
	/// LateUpdate.
	/// </summary>
	public bool picked, hover, uped;
	private bool upRun, downRun;
	/// <summary>
	/// Experiment step that checkAnim waits for before sliding back; -1 means no wait.
	/// </summary>
	private int actualStep = -1;
	/// <summary>
	/// checkAnim sets this true; a non-NONE changeGlow clears it, and that cleared state is what
	/// lets checkAnim slide the marker back.
	/// </summary>
	private bool canBeReturn = false;
	private Experiment experiment = null;
	private Vector3 startPos;
	private bool isReturning = false;

	/// <summary>
	/// connectionAddition is scaled in place here, so running Start twice would scale it twice.
	/// </summary>
	void Start() {
		connectionAddition *= GameStatic.scale;
		startPosition = transform.position;

		prepareObject = GetComponentInChildren(typeof(PrepareObject)) as PrepareObject;
		bg = FindObjectOfType(typeof(Background)) as Background;
		tm = FindObjectOfType(typeof(TextManager)) as TextManager;

		if (obj == null) {
			for (int i=0; i<transform.childCount; i++) {
				if (transform.GetChild(i).name.Equals("Object")) {
					obj = transform.GetChild(i);

					// Outside camera mode the child scale is capped at 1.2: scale 1.5 gives 1.2,
					// while scale 0.8 gives 0.8.
					if (!GameStatic.cameraMode && GameStatic.scale > 1.2f) {
						obj.localScale = new Vector3(1.2f, 1.2f, 1.2f);
					} else {
						obj.localScale = new Vector3(GameStatic.scale, GameStatic.scale, GameStatic.scale);
					}
				}
				if (transform.GetChild(i).name.Equals("Tracker")) {
					if (!GameStatic.cameraMode && GameStatic.scale > 1.2f) {
						transform.GetChild(i).localScale = new Vector3(1.2f, 1.2f, 1.2f);
					} else {
						transform.GetChild(i).localScale = new Vector3(GameStatic.scale, GameStatic.scale, GameStatic.scale);
					}
				}
				// The shadow starts at the lowered (lighter) colour; goUp and goDown fade it
				// between the two.
				if (transform.GetChild(i).name.Equals("Shadow")) {
					shadow = transform.GetChild(i).renderer;
					shadow.material.color = shadowHideColor;
				}
			}
		}

		if (!GameStatic.cameraMode) {
			StartCoroutine(prepareToTouchControl());

			if (Tex != null) Tex.SetActive(false);

			// A rigidbody with gravity off and all axes frozen lets collision messages reach this
			// marker without physics moving it.
			if (gameObject.GetComponent<Rigidbody>() == null) {
				Rigidbody rb = gameObject.AddComponent<Rigidbody>();
				rb.useGravity = false;
				rb.constraints = RigidbodyConstraints.FreezeAll;
			}
		}
	}

	/// <summary>
	/// Waits one frame, then adds a disabled DragObject (showObjects enables it) and routes press
	/// events to onDrop.
	/// </summary>
	private IEnumerator prepareToTouchControl() {
		yield return null;

		Vector3 rot = transform.eulerAngles;
		transform.eulerAngles = Vector3.zero;

		transform.eulerAngles = rot;

		uido = gameObject.AddComponent(typeof(DragObject)) as DragObject;
		uido.enabled = false;
		UIEventListener.Get(gameObject).onPress += onDrop;
	}
	
	/// <summary>
	/// Re-parents to t's parent and copies t's local pose, so the marker takes t's place.
	/// </summary>
	public void setOnPos(Transform t) {
		transform.parent = t.parent;
		transform.localPosition = t.localPosition;
		transform.localRotation = t.localRotation;
	}

	/// <summary>
	/// Builds each component's magnitude from the diagonal, with Max(0, …) guarding against small
	/// negative sums. For the identity matrix, w = sqrt(4)/2 = 1 and x = y = z = sqrt(0)/2 = 0.
	/// </summary>
	public Quaternion QuaternionFromMatrix(Matrix4x4 m) {
		Quaternion q = new Quaternion();
		q.w = Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] + m[1,1] + m[2,2] ) ) / 2; 
		q.x = Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] - m[1,1] - m[2,2] ) ) / 2; 
		q.y = Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] + m[1,1] - m[2,2] ) ) / 2; 
		q.z = Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] - m[1,1] + m[2,2] ) ) / 2; 
		// Signs are taken from the off-diagonal differences, because the square roots only give
		// magnitudes.
		q.x *= Mathf.Sign( q.x * ( m[2,1] - m[1,2] ) );
		q.y *= Mathf.Sign( q.y * ( m[0,2] - m[2,0] ) );
		q.z *= Mathf.Sign( q.z * ( m[1,0] - m[0,1] ) );
		// Negating x and z before returning changes the rotation's handedness.
		q.x = -q.x;
		q.z = -q.z;
		return q;
	}

	/// <summary>
	/// Takes the position from column 3 with y negated. Column (0.1, 0.2, 0.5) gives (0.1, -0.2,
	/// 0.5), or (-0.1, -0.2, 0.5) when flipped; flipping also negates the Euler y and z angles.
	/// </summary>
	public void TransformFromMatrix (Matrix4x4 matrix, Transform trans) {
		trans.rotation = QuaternionFromMatrix (matrix);

		if (flipHorizontal) {
			v3 = trans.eulerAngles;
			v3.z = -v3.z;
			v3.y = -v3.y;
			trans.eulerAngles = v3;
		}
		
		Vector3 pos = matrix.GetColumn(3);

		pos.y = -pos.y;
		if (flipHorizontal) {
			pos.x = -pos.x;
		}

		trans.position = pos;
	}

	/// <summary>
	/// A zero matrix leaves the pose unchanged but still marks the marker active.
	/// </summary>
	public void positioning(Matrix4x4 mat, bool flip) {
		flipHorizontal = flip;
		if (!mat.Equals(Matrix4x4.zero)) {
			TransformFromMatrix(mat, transform);
		}

		if (!act) {
			// On the first call after reset, the left-behind copy is told to clean up.
			if (duplicat != null) {
				(duplicat.GetComponent(typeof(InactiveAnimation)) as InactiveAnimation).clean();
			}
		}
		act = true;
	}

	/// <summary>
	/// The canBeReturn block runs before the same-state and disabled checks, so a repeated or
	/// suppressed glow can still trigger checkAnim's slide back.
	/// </summary>
	public void changeGlow(GlowState gs) {
		if (gs != GlowState.NONE && canBeReturn) {
			if (gs == GlowState.GOOD) {
				if (experiment == null) {
					experiment = FindObjectOfType<Experiment>();
				}
				if (experiment != null) {
					// Recording one past the current step makes checkAnim wait until the
					// experiment advances, up to 2 seconds.
					actualStep = experiment.GetStep() + 1;
				}
			}
			canBeReturn = false;
		}
		if (gs == glowState) {
			return;
		}
		if (!canBeGlow) {
			return;
		}

		glowState = gs;
		switch (gs) {
			case GlowState.BAD:
				gc = badColor;
			break;
			case GlowState.GOOD_CONTINOUS:
			case GlowState.GOOD:
				gc = goodColor;
			break;
			default:
				gc = noneColor;
				break;
		}
		// String-based stops only affect coroutines started by name; glowing/unGlowing/blinking
		// are started by IEnumerator here, so glowing and unGlowing are stopped through glowVersion
		// and blinking through canBlink.
		glowVersion++;
		StopCoroutine("glowing");
		StopCoroutine("unGlowing");
		StopCoroutine("blinking");
		canBlink = false;
		if (gs != GlowState.NONE) {
			// GOOD fades in and then out once; BAD and GOOD_CONTINOUS fade in and then blink until
			// the state changes.
			StartCoroutine(glowing(gc, 0.3f, (gs == GlowState.GOOD) ? true : false));
		} else {
			StartCoroutine(unGlowing(0.3f));
		}
	}

	/// <summary>
	/// Does nothing visible when makeGlow finds no Object child to copy.
	/// </summary>
	private IEnumerator glowing(Color glowColor, float glowTime, bool once) {
		int version = glowVersion;
		makeGlow(glowColor);

		if (glowDuplicate != null) {
			float t = 0f;
			while (t < glowTime) {
				// The factor t/glowTime grows every frame, so the fade speeds up; the colour is
				// then snapped to the target.
				usedMaterial.color = Color.Lerp(usedMaterial.color, glowColor, t / glowTime);
				t += Time.deltaTime;
				yield return null;
				if (version != glowVersion) yield break;
			}
			usedMaterial.color = glowColor;

			if (once) {
				StartCoroutine(unGlowing(0.3f));
			} else {
				StartCoroutine(blinking(0.3f));
			}
		}
	}

	/// <summary>
	/// Fades to the same RGB at alpha 0, then destroys the overlay so the next glow builds a fresh
	/// copy.
	/// </summary>
	private IEnumerator unGlowing(float glowTime) {
		int version = glowVersion;
		if (glowDuplicate != null) {
			Color alpha = new Color(usedMaterial.color.r, usedMaterial.color.g, usedMaterial.color.b, 0f);
			float t = 0f;
			while (t < glowTime) {
				usedMaterial.color = Color.Lerp(usedMaterial.color, alpha, t / glowTime);
				t += Time.deltaTime;
				yield return null;
				if (version != glowVersion) yield break;
			}
			usedMaterial.color = alpha;

		}
		Destroy(glowDuplicate);
		glowDuplicate = null;
	}

	/// <summary>
	/// Reuses the existing overlay when there is one, resetting its alpha to 0 so the fade-in
	/// starts invisible.
	/// </summary>
	private void makeGlow(Color color) {
		if (usedMaterial == null) {
			usedMaterial = new Material(glowMaterial);
		}

		if (glowDuplicate != null) {
			usedMaterial.color = new Color(color.r, color.g, color.b, 0f);
			Component[] comp = glowDuplicate.GetComponentsInChildren(typeof(Renderer));
			foreach (Renderer r in comp) {
				r.materials = new Material[1];
				r.material = usedMaterial;
				if (r.tag.Equals("NonDuplicate")) {
					r.enabled = false;
				}
			}

			return;
		}

		if (GlDeb.glowDuplicate) {
			Debug.Log("Null glowDuplicate");
		}
		// The copy is parented to the Object child at identity local transform, so it sits exactly
		// over the original.
		for (int i=0; i<transform.childCount; i++) {
			if (transform.GetChild(i).name.Equals("Object")) {
				Transform t = transform.GetChild(i);
				glowDuplicate = Instantiate(t.gameObject) as GameObject;
				glowDuplicate.transform.parent = t;
				glowDuplicate.transform.localScale = Vector3.one;
				glowDuplicate.transform.localEulerAngles = Vector3.zero;
				glowDuplicate.transform.localPosition = Vector3.zero;

			}
		}

		if (glowDuplicate == null) {
			return;
		}

		usedMaterial.color = new Color(color.r, color.g, color.b, 0f);
		// Every renderer is left with one material slot holding usedMaterial; renderers tagged
		// NonDuplicate are hidden.
		Component[] comps = glowDuplicate.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer r in comps) {
			r.materials = new Material[1];
			r.material = usedMaterial;
			if (r.tag.Equals("NonDuplicate")) {
				r.enabled = false;
			}
		}

		// UI widgets, head-look controllers and colliders on the copy are disabled, so it neither
		// reacts nor collides.
		foreach (UIWidget w in glowDuplicate.GetComponentsInChildren(typeof(UIWidget))) {
			w.enabled = false;
		}
		foreach (HeadLookController h in glowDuplicate.GetComponentsInChildren(typeof(HeadLookController))) {
			h.enabled = false;
		}
		foreach (Collider c in glowDuplicate.GetComponentsInChildren(typeof(Collider))) {
			c.enabled = false;
		}
	}

	/// <summary>
	/// Swings alpha between the reached glow alpha and 0.4, one leg every `time` seconds: with time
	/// 0.3 and alpha 1 it reaches 0.4 after 0.3 s, then climbs back.
	/// </summary>
	private IEnumerator blinking(float time) {
		canBlink = true;
		float t = 0f;
		bool up = false;
		Color endColor = usedMaterial.color;
		Color startColor = endColor;
		Color blinkColor = startColor;
		blinkColor.a = 0.4f;
		while (canBlink) {
			if (up) {
				usedMaterial.color = Color.Lerp(blinkColor, endColor, t / time);
			} else {
				usedMaterial.color = Color.Lerp(endColor, blinkColor, t / time);
			}
			if (t >= time) {
				t = 0f;
				up = !up;
			}

			t += Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Colours only take effect at the next changeGlow, because gc is chosen there.
	/// </summary>
	public void changeGoodColor(Color c) {
		goodColor = c;
	}
	public void changeBadColor(Color c) {
		badColor = c;
	}
	public void changeNoneColor(Color c) {
		noneColor = c;
	}
	public void resetColors() {
		goodColor = startGoodColor;
		badColor = startBadColor;
		noneColor = startNoneColor;
	}
	/// <summary>
	/// Blocks colour changes, though changeGlow still updates canBeReturn and actualStep.
	/// </summary>
	public void disableGlow() {
		canBeGlow = false;
	}
	public void enableGlow() {
		canBeGlow = true;
	}

	/// <summary>
	/// Each matching ChemicalInfo entry calls showTracker in turn, so with several matches the last
	/// one's text stays.
	/// </summary>
	public void showTracker(Chemicals chem) {
		foreach (ChemicalInfo info in bg.chemicalInfo) {
			if (info.chemical == chem) {
				showTracker(info.showName);
			}
		}
	}

	public void showTracker(string name) {
		if (tracker != null) {
			// Single-line text gets a leading newline ("Water" becomes "\nWater"); text that
			// already has two or more lines is passed unchanged.
			tracker.showTracker((tm.texts[name].text.Split("\n"[0]).Length == 1 ? "\n" + tm.texts[name].text : tm.texts[name].text));
			if (!GameStatic.teacherMode) {
				// The marker sound is skipped in teacher mode.
				tm.playSfx(SFXType.Marker3D, true);
			}
		}
	}

	public void hideTracker() {
		if (tracker != null) {
			tracker.showTracker(string.Empty);
		}
	}

	/// <summary>
	/// Clears the text and sets the tracker object's active state to the argument.
	/// </summary>
	public void hideTracker(bool gameObject) {
		if (tracker != null) {
			tracker.showTracker(string.Empty);
			tracker.gameObject.SetActive(gameObject);
		}
	}

	/// <summary>
	/// An active marker first leaves a copy at its current pose, then jumps back to the pose
	/// recorded in Start.
	/// </summary>
	public void reset() {
		if (act) {
			duplicate();
		}

		transform.position = startPosition;
		act = false;
	}

	public bool isActive() {
		return act;
	}

	public void hideObjects() {
		hideObjects(true);
	}

	/// <summary>
	/// Also turns dragging off, so a hidden marker cannot be moved.
	/// </summary>
	public void hideObjects(bool hideTextTracker) {
		isVisible = false;
		changeObjectsVisible(false);
		if (hideTextTracker) {
			hideTracker();
		}
		if (!GameStatic.cameraMode && uido != null) {
			uido.enabled = false;
		}
	}

	/// <summary>
	/// When a PrepareObject child exists, it handles showing instead of the direct renderer toggle.
	/// </summary>
	public void showObjects() {
		isVisible = true;
		if (prepareObject != null) {
			prepareObject.prepare();
		} else {
			changeObjectsVisible(true);
		}
		if (!GameStatic.cameraMode && uido != null) {
			uido.enabled = true;
		}
	}

	private void changeObjectsVisible(bool show) {
		Object[] cols = GetComponentsInChildren(typeof(Collider));
		Object[] rends = GetComponentsInChildren(typeof(Renderer));

		Renderer r;
		Collider c;

		for (int i=0; i<rends.Length; i++) {
			r = rends[i] as Renderer;
			// Renderers named "Tex" keep their state; all colliders are toggled.
			if (!r.name.Equals("Tex")) {
				r.enabled = show;
			}
		}
		for (int i=0; i<cols.Length; i++) {
			c = cols[i] as Collider;
			c.enabled = show;
		}
	}

	public bool getIsVisible() {
		return isVisible;
	}

	public Vector3 getPosition() {
		return transform.position;
	}

	public void unlinkDuplicat() {
		duplicat = null;
	}

	/// <summary>
	/// Clones the whole object, this Marker included, at the same local transform, and switches
	/// every shader to Transparent/Diffuse.
	/// </summary>
	private void duplicate() {
		if (duplicat != null) return;

		duplicat = Instantiate(gameObject) as GameObject;
		duplicat.transform.parent = transform.parent;
		duplicat.transform.localScale = transform.localScale;
		duplicat.transform.localRotation = transform.localRotation;
		duplicat.transform.localPosition = transform.localPosition;
		InactiveAnimation ass = duplicat.AddComponent(typeof(InactiveAnimation)) as InactiveAnimation;

		Component[] rends = duplicat.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer r in rends) {
			for (int i=0; i<r.materials.Length; i++) {
				r.materials[i].shader = Shader.Find("Transparent/Diffuse");
			}
			if (r.tag.Equals("NonDuplicate")) {
				r.enabled = false;
			}
		}

		foreach (UIWidget w in duplicat.GetComponentsInChildren(typeof(UIWidget))) {
			w.enabled = false;
		}
		foreach (HeadLookController h in duplicat.GetComponentsInChildren(typeof(HeadLookController))) {
			h.enabled = false;
		}


		// The InactiveAnimation receives this marker, presumably so it can call unlinkDuplicat
		// later.
		ass.init(this);
	}

	/// <summary>
	/// Unity runs every Update before any LateUpdate, so the uped flags set here reach connected
	/// markers in the same frame.
	/// </summary>
	void Update() {
		if (!picked || downRun) return;

		foreach (MarkerConnection c in bg.connections) {
			if (c.marker1 == this) {
				c.marker2.uped = true;
			} else if (c.marker2 == this) {
				c.marker1.uped = true;
			}
		}
	}

	/// <summary>
	/// uped is cleared every frame, so a connected marker keeps rising only while a picked marker
	/// keeps setting it.
	/// </summary>
	void LateUpdate() {
		if (!picked) {
			if (uped && !upRun) {
				StopCoroutine("goDown");
				downRun = false;
				StartCoroutine("goUp");
			} else if (!uped && !downRun && !hover) {
				StopCoroutine("goUp");
				upRun = false;
				StartCoroutine("goDown");
			}
		}
		uped = false;
	}

	/// <summary>
	/// On press, records the drop-back position and cancels lowering and any pending return. On
	/// release, lowers the marker, and goDown then starts checkAnim.
	/// </summary>
	void onDrop(GameObject go, bool b) {
		if (obj == null) {
			return;
		}
		if (b) {
			StopCoroutine("checkAnim");
			picked = true;
			startPos = transform.localPosition;
			StopCoroutine("goDown");
			downRun = false;
			// Only rises on press if the pointer is already hovering.
			if (hover && !upRun) {
				StartCoroutine("goUp");
			}
		} else {
			// Coroutines here are started by name, so these string stops work.
			StopCoroutine("goUp");
			upRun = false;
			StartCoroutine("goDown");
		}
	}

	/// <summary>
	/// Skipped while already rising.
	/// </summary>
	public void up() {
		if (upRun) {
			return;
		}
		hover = true;
		StopCoroutine("goDown");
		downRun = false;
		StartCoroutine("goUp");
	}

	public void down() {
		hover = false;
		if (downRun) {
			return;
		}

		StopCoroutine("goUp");
		upRun = false;
		StartCoroutine("goDown");
	}

	/// <summary>
	/// Over 0.4 s lifts the Object child toward local (0,0,1) and darkens the shadow. upRun stays
	/// true afterwards until a caller stops it.
	/// </summary>
	public IEnumerator goUp() {
		upRun = true;
		float t = 0f;
		while (t < 0.4f) {
			if (shadow != null) {
				shadow.material.color = Color.Lerp(shadowHideColor, shadowShowColor, t / 0.4f);
			}
			obj.localPosition = Vector3.Lerp(obj.localPosition, Vector3.forward, t / 0.4f);
			t += Time.deltaTime;
			yield return null;
		}
		obj.localPosition = Vector3.forward;
	}

	/// <summary>
	/// The one-frame delay before downRun is set means Update still sets uped on connected markers
	/// for one more frame.
	/// </summary>
	public IEnumerator goDown() {
		yield return null;
		downRun = true;
		float t = 0f;
		while (t < 0.4f) {
			if (shadow != null) {
				shadow.material.color = Color.Lerp(shadowShowColor, shadowHideColor, t / 0.4f);
			}
			obj.localPosition = Vector3.Lerp(obj.localPosition, Vector3.zero, t / 0.4f);
			t += Time.deltaTime;
			yield return null;
		}
		obj.localPosition = Vector3.zero;

		// Only a drop (picked still true) schedules checkAnim; hover-out does not.
		if (picked) {
			StartCoroutine("checkAnim");
		}
		picked = false;
	}

	/// <summary>
	/// During these three frames a drop-time changeGlow can clear canBeReturn and set actualStep.
	/// </summary>
	private IEnumerator checkAnim() {
		canBeReturn = true;
		yield return null;
		yield return null;
		yield return null;
		float startTime = Time.realtimeSinceStartup;
		isReturning = true;
		// Waits, using real time so timeScale has no effect, for at most 2 s until the experiment
		// reaches actualStep.
		if (experiment != null && actualStep != -1) {
			while (actualStep > experiment.GetStep() && Time.realtimeSinceStartup - startTime < 2f) {
				yield return null;
			}
		}
		isReturning = true;
		// Slides back only when a non-NONE glow cleared canBeReturn, for up to 1 s while the
		// marker is still tracked.
		if (!canBeReturn) {
			canBeReturn = false;
			float t = 0f;
			while (t < 1f && bg.trackingMarkers.ContainsValue(this)) {
				transform.localPosition = Vector3.Lerp(transform.localPosition, startPos, t);
				t += Time.deltaTime;
				yield return null;
			}
		}
		isReturning = false;
		canBeReturn = false;
	}

	public bool getIsReturning() {
		return isReturning;
	}

	/// <summary>
	/// Contacts are recorded only while this marker is in bg.trackingMarkers, but are removed on
	/// exit regardless.
	/// </summary>
	public void OnCollisionEnter(Collision col) {
		Marker m = GetMarkerFromCollider(col.collider.gameObject);
		if (m != null && !activeCollisions.Contains(m) && bg.trackingMarkers.ContainsValue(this)) {
			activeCollisions.Add(m);
		}
	}

	public void OnCollisionExit(Collision col) {
		if (col == null || col.collider == null || col.collider.gameObject == null) {
			return;
		}
		Marker m = GetMarkerFromCollider(col.collider.gameObject);
		if (m != null && activeCollisions.Contains(m)) {
			activeCollisions.Remove(m);
		}
	}

	/// <summary>
	/// Walks up the parents until it finds a Marker, so hits on child colliders count for their
	/// marker.
	/// </summary>
	public Marker GetMarkerFromCollider(GameObject col) {
		Marker m = col.gameObject.GetComponent<Marker>();
		if (m != null) {
			return m;
		}
		if (col.transform.parent != null) {
			return GetMarkerFromCollider(col.transform.parent.gameObject);
		}
		return null;
	}

	public bool IsCollideWith(Marker m) {
		return activeCollisions.Contains(m);
	}
}
