/*
 * Feeds webcam frames to the native tracker, or without a camera treats markers 1 to 8 as visible
 * and places them on fixed scene positions. Each camera frame is cropped, packed as ints and
 * passed to CTAAR.process. The matrices it writes into transMat move the registered Markers and
 * reset those not seen. Other code claims ids through registerMarker and the free-id helpers,
 * which read markersInView and trackingMarkers. At the end of each Update, checkDistance makes or
 * drops MarkerConnections among the ids collected in used, and used is then cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Background : MonoBehaviour {

	private bool flipX = true;
	public List<Marker> markers = new List<Marker>();
	private List<int> markersInView = new List<int>();
	public Dictionary<int, Marker> trackingMarkers = new Dictionary<int, Marker>();
	public List<MarkerConnection> connections = new List<MarkerConnection>();
	
	private List<Transform> objectPositions = new List<Transform>();
	
	public int selectedCam;
	private WebCamTexture webCamTexture;
	private Color32[] data;
	private int[] imageData;
	public ChemicalInfo[] chemicalInfo;
	private Vector3 tmp;
	/// <summary>
	/// Ids seen or positioned this frame; Update fills it, checkDistance reads it and Update clears
	/// it.
	/// </summary>
	private List<int> used = new List<int>();
	public static float connectionDistance = 7.5f;
	
	/// <summary>
	/// Room for ten 4x4 matrices of 16 doubles each; the native tracker fills it and Update reads
	/// it in steps of 16.
	/// </summary>
	public static double[] transMat = new double[20*8];
	
	// Use this for initialization
	void Start () {
		if (GameStatic.cameraMode) {
			initCamera();
			
			ARCamera arCam = FindObjectOfType(typeof(ARCamera)) as ARCamera;
			if (arCam != null) {
				for (int i=0; i<arCam.transform.childCount; i++) {
					if (arCam.transform.GetChild(i).name.Equals("lab")) {
						arCam.transform.GetChild(i).renderer.enabled = false;
					}
				}
			}
		} else {
			//NoCamera mode
			for (int i=1; i<=8; i++) {
				// Without a camera, ids 1 to 8 always count as in view, matching the 8 that
				// getMarkerNumberInView returns.
				markersInView.Add(i);
			}
			
			WCCamera cam = FindObjectOfType(typeof(WCCamera)) as WCCamera;
			
			GameObject posParent = GameObject.FindGameObjectWithTag("NonCameraPositions");
			if (posParent != null) {
				for (int i=0; i<posParent.transform.childCount; i++) {
					objectPositions.Add(posParent.transform.GetChild(i));
				}
				// Sorting by name puts marker id n on the n-th position by name, because
				// registerMarker uses objectPositions[id-1].
				objectPositions.Sort(delegate(Transform x, Transform y) {
					return x.name.CompareTo(y.name);
				});
			}
			
			//turn lab on
			ARCamera arCam = FindObjectOfType(typeof(ARCamera)) as ARCamera;
			if (arCam != null) {
				for (int i=0; i<arCam.transform.childCount; i++) {
					if (arCam.transform.GetChild(i).name.Equals("lab")) {
						arCam.transform.GetChild(i).renderer.enabled = true;
					}
				}
			}
		}
		
		//FindAllMarkers
		var markersFound = FindObjectsOfType(typeof(Marker));
		foreach (Marker m in markersFound) {
			markers.Add(m);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!GameStatic.cameraMode) {
			//Use the previous positions, if that recalculates distance
			foreach (int id in trackingMarkers.Keys) {
				// In no-camera mode every tracked marker counts as seen, so its connections are
				// still checked.
				used.Add(id);
			}
			checkDistance();
			used.Clear();
			return;
		}
		
		// Do nothing if webCamTexture isn't playing.
		if (webCamTexture == null || imageData == null || !webCamTexture.didUpdateThisFrame)
			return;
		
		webCamTexture.GetPixels32(data);
		int j = 0;
		// Skips 640*60 pixels at each end. For a 640x480 frame that drops 60 rows at the top and
		// bottom and leaves the 640x360 image given to CTAAR.init.
		for (int i = (640*60); i<data.Length-(640*60); i++) {
			// Each pixel takes three ints, in blue, green, red order.
			imageData[j*3] = data[i].b;
			imageData[j*3+1] = data[i].g;
			imageData[j*3+2] = data[i].r;
			j++;
		}
		
		CTAAR.process(imageData, transMat);
		// Rebuilt each frame; getMarkersInView returns this same list, so callers see it change.
		markersInView.Clear();
		Matrix4x4 matrix = new Matrix4x4();
		// Matrix4x4's single index is column-major, so matrix[15] is the bottom-right element,
		// which this code reads as the marker id.
		for (int i=0; i<8*20; i+=16) {
			
			for (j=0; j<16; j++) {
				matrix[j] = (float)transMat[j+i];
			}
			
			//if empty
			if (matrix == Matrix4x4.zero) {
				// An all-zero slot holds no detection.
				continue;
			}
			
			// Only ids listed in GameStatic.PlayableMarkers count as in view, so only those can
			// later be claimed as free ids.
			foreach (int mID in GameStatic.PlayableMarkers) {
				if ((int)matrix[15] == mID) {
					markersInView.Add((int)matrix[15]);
					break;
				}
			}
			
			//Already Tracking
			if (trackingMarkers.ContainsKey((int)matrix[15])) {
				trackingMarkers[(int)matrix[15]].positioning(matrix, flipX);
				used.Add((int)matrix[15]);
			}
		}
		
		// Tracked markers whose id was not detected this frame are reset.
		foreach (int id in trackingMarkers.Keys) {
			if (!used.Contains(id)) {
				trackingMarkers[id].reset();
			}
		}
		
		checkDistance();
		used.Clear();
	}
	
	private void checkDistance() {
		
		MarkerConnection mc;
		
		//Check true connections
		for (int i = 0; i<connections.Count; i++) {
			mc = connections[i];
			// Existing links are checked against a threshold 0.5 larger than the one used to make
			// them. With 7.5 and no additions, a pair links under 7.5 and is then checked against
			// 8.0.
			mc.checkDistance(connectionDistance+0.5f+mc.marker1.connectionAddition+mc.marker2.connectionAddition);
			
			//remove separated one
			if (mc.getStatus() == ConnectionState.NONE) {
				// Stepping i back keeps the element that slides into this slot from being skipped.
				connections.RemoveAt(i);
				i--;
			}
		}
		
		bool existing = false;
		// Each pair is visited in both orders; the search below stops the second visit from adding
		// a duplicate link.
		foreach (int i in used) {
			foreach (int j in used) {
				if (i == j) {
					continue;
				}
				// A pair links if it is closer than the base distance plus both markers'
				// additions, or if each marker reports colliding with the other.
				if (Vector3.Distance(trackingMarkers[i].transform.position, trackingMarkers[j].transform.position) < connectionDistance +trackingMarkers[i].connectionAddition+trackingMarkers[j].connectionAddition
				    || (trackingMarkers[i].IsCollideWith(trackingMarkers[j]) && trackingMarkers[j].IsCollideWith(trackingMarkers[i]))) {
					
					existing = false;
					foreach (MarkerConnection concon in connections) {
						if ((concon.marker1 == trackingMarkers[i] && concon.marker2 == trackingMarkers[j])
						    || (concon.marker1 == trackingMarkers[j] && concon.marker2 == trackingMarkers[i])) {
							existing = true;
							break;
						}
					}
					
					if (!existing) {
						mc = new MarkerConnection();
						mc.addMarkers(trackingMarkers[i], trackingMarkers[j], connectionDistance+0.5f+trackingMarkers[i].connectionAddition+trackingMarkers[j].connectionAddition);
						connections.Add(mc);
					}
				}
			}
		}
	}
	
	public void registerMarker(Marker m, int id) {
		m.markerId = id;
		// Dictionary.Add throws if the id is already tracked, so callers get ids from
		// getAvailableMarkerId.
		trackingMarkers.Add (id, m);
		// Ids map 1-based onto objectPositions; ids above its count get no position.
		if (!GameStatic.cameraMode && objectPositions.Count > id-1) {
			m.setOnPos(objectPositions[id-1]);
		}
	}
	
	/// <summary>
	/// Does nothing when every in-view id is already tracked.
	/// </summary>
	public void registerMarkerOnFreeId(Marker m) {
		int id = getAvailableMarkerId();
		if (id == -1) {
			return;
		}
		registerMarker(m, id);
	}
	
	/// <summary>
	/// Returns null and registers nothing if there is no free id or no untracked marker of the
	/// type.
	/// </summary>
	public Marker registerFreeMarkerOnFreeId(InstrumentType it) {
		int id = getAvailableMarkerId();
		if (id == -1) {
			return null;
		}
		Marker m = getFreeMarkerOnType(it);
		if (m == null) {
			return null;
		}
		registerMarker(m, id);
		return m;
	}
	
	public void unregisterMarker(Marker m) {
		trackingMarkers.Remove(m.markerId);
	}
	
	public Marker changeObjectOnMarker(Marker oldM, InstrumentType it) {
		Marker m = getFreeMarkerOnType(it);
		if (m == null) {
			return null;
		}
		return changeObjectOnMarker(oldM, m);
	}
	
	public Marker changeObjectOnMarker(Marker oldM, Marker newM) {
		newM.markerId = oldM.markerId;
		// Clears the old marker's id; the new marker takes over the same dictionary key.
		oldM.markerId = 0;
		trackingMarkers[newM.markerId] = newM;
		if (!GameStatic.cameraMode && objectPositions.Count > newM.markerId-1) {
			newM.setOnPos(objectPositions[newM.markerId-1]);
		}
		return newM;
	}
	
	public int getMarkerNumberInView() {
		if (GameStatic.cameraMode) {
			return markersInView.Count;
		} else {
			return 8;
		}
	}
	
	public List<int> getMarkersInView() {
		return markersInView;
	}
	
	/// <summary>
	/// Returns the first in-view id that is not yet tracked, in markersInView order, or -1.
	/// </summary>
	public int getAvailableMarkerId() {
		foreach (int i in markersInView) {
			//Not tracking this ID
			if (!trackingMarkers.ContainsKey(i)) {
				return i;
			}
		}
		return -1;
	}
	
	public Marker getFreeMarkerOnType(InstrumentType it) {
		foreach (Marker m in markers) {
			if (m.type == it) {
				// ContainsValue scans every tracked marker, so a marker already on an id is not
				// handed out again.
				if (!trackingMarkers.ContainsValue(m)) {
					return m;
				}
			}
		}
		return null;
	}
	
	private void OnDestroy () {
		if (webCamTexture != null) {
			webCamTexture.Stop();
		}
	}
	
	private void initCamera() {
		// A saved CameraId overrides the inspector value.
		if (PlayerPrefs.HasKey ("CameraId")) {
			selectedCam = PlayerPrefs.GetInt("CameraId");
		}
		
		if (GlDeb.screen) {
			print (selectedCam);
			print (WebCamTexture.devices[selectedCam].name);
		}
		
		// Asks for 640x480 at 24 fps; the device may deliver another size, and lateCameraInit
		// sizes the buffers from the actual one.
		webCamTexture = new WebCamTexture(WebCamTexture.devices[selectedCam].name, 640, 480, 24);
		
		//Black placeholder texture until real one comes in
		Texture2D placeholder = new Texture2D(2,2);
		placeholder.SetPixel(0,0,Color.black);
		placeholder.SetPixel(0,1,Color.black);
		placeholder.SetPixel(1,0,Color.black);
		placeholder.SetPixel(1,1,Color.black);
		placeholder.Apply();
		renderer.material.mainTexture = placeholder;
		
		webCamTexture.Play();
		
		// Started before the tracker init, the watchdog checks once a second from then on.
		StartCoroutine(cameraWatchDog());

		//CTAAR
		try {
			CTAAR.init(640, 360);
		} catch (System.DllNotFoundException) {
			// Without the tracker library the menu shows the DLL warning.
			GameStatic.dllWarning = true;
			GameStatic.changeScene(GameStatic.SceneMenu);
			return;
		}
		
		// Buffers are allocated only after init succeeds; until then Update returns early because
		// imageData is null.
		StartCoroutine(lateCameraInit());
		
	}
	
	private IEnumerator lateCameraInit() {
		// Polls each frame until the texture reports a width of at least 600.
		while (webCamTexture.width < 600) {
			yield return null;
		}
		
		renderer.material.mainTexture = webCamTexture;
		
		data = new Color32[webCamTexture.width*webCamTexture.height];
		
		Vector3 scl = transform.localScale;
		// A negative x mirrors the quad and also sets its width-to-height ratio; a 640x480 feed
		// gives -1.333.
		scl.x = -1 * webCamTexture.width*1f / webCamTexture.height;
		transform.localScale = scl;
		
		// Full frame at three ints per pixel minus 640*120: for 640x480 that is 844800, which
		// covers the 691200 values the crop loop writes.
		imageData = new int[(data.Length*3)-(640*120)];
	}
	
	private IEnumerator cameraWatchDog() {
		while (true) {
			yield return new WaitForSeconds(1);
			// If the feed has stopped, sets the camera warning and returns to the menu.
			if (!webCamTexture.isPlaying) {
				GameStatic.cameraWarning = true;
				GameStatic.changeScene(GameStatic.SceneMenu);
			}
		}
	}
}
