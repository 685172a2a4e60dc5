// The scene table: the two garages. The vehicle (a RotationHandler) carries the parts; each part's sequence waits until the
// parts card is brought to the vehicle card, then tells the garage (next); the finale's last sequence goes back to the menu.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterGarage()
	{
		table["garage-01"] = Garage01;
		table["garage-02"] = Garage02;
	}

	static void Garage01()
	{
		Garage01 g = Lab<Garage01>();
		RotationHandler vehicle = Add<RotationHandler>("Vehicle");
		g.partsObject = Parts("part", vehicle.transform);
		g.partsAnimations = Parts("partAnimation", null);
		g.partsSequence = PartSequences(g, g.markerParts, g.markerVehicle);
		g.partsRotation = Rotations();
		g.offOnStart = new[] { Obj("tutorialBoard") };
		g.finischSequence = new USSequencer[10];
		for (int i = 0; i < 10; i++) g.finischSequence[i] = Seq("finishSequence" + i);
		Send(g.finischSequence[7], 0.9f, g, "goToMenu");
		g.finischProfessor = Add<Animator>("finishProfessor");
		g.finischDragon = Add<Animator>("finishDragon");
		g.timeLine0 = new[] { Obj("timeLine0") };
		g.animationCurveScene = SceneCurve();
		g.targetsScene = Targets();
	}

	static void Garage02()
	{
		Garage02 g = Lab<Garage02>();
		RotationHandler vehicle = g.rotHand = Add<RotationHandler>("Vehicle");
		g.partsObject = Parts("part", vehicle.transform);
		g.partsAnimations = Parts("partAnimation", null);
		g.partsSequence = PartSequences(g, g.markerParts, g.markerVehicle);
		g.partsRotation = Rotations();
		g.finischSequence = new[] { Seq("finishSequence0"), Seq("finishSequence1"), Seq("finishSequence2") };
		string[] calls = { "HymmProf1", "HymmProf2", "HymmProf3", "HideMarker" };
		g.finischSequence[1].Duration = 8f;
		for (int i = 0; i < 4; i++) Send(g.finischSequence[1], 0.5f + 2.3f * i, g, calls[i]);
		Send(g.finischSequence[2], 0.9f, g, "goToMenu");
		g.finischProfessor = Add<Animator>("finishProfessor");
		g.animationCurveScene = SceneCurve();
		g.targetsScene = Targets();
	}

	// Ten parts, hidden until mounted.
	static GameObject[] Parts(string name, Transform parent)
	{
		GameObject[] parts = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			parts[i] = Obj(name + (i + 1).ToString("00"), parent, typeof(MeshRenderer));
			parts[i].SetActive(false);
		}
		return parts;
	}

	// A part's sequence: paused by the marker join until the two cards meet, then it calls the garage back.
	static USSequencer[] PartSequences(MonoBehaviour garage, Marker parts, Marker vehicle)
	{
		USSequencer[] s = new USSequencer[10];
		for (int i = 0; i < 10; i++) {
			s[i] = Seq("partSequence" + (i + 1).ToString("00"));
			EXPMarkerConnect join = Add<EXPMarkerConnect>("join", s[i].transform);
			join.Firetime = 0.2f;
			join.marker1 = parts;
			join.marker2 = vehicle;
			Send(s[i], 0.9f, garage, "next");
		}
		return s;
	}

	// The vehicle turns to show where each part goes.
	static Vector3[] Rotations()
	{
		Vector3[] r = new Vector3[10];
		for (int i = 0; i < 10; i++) r[i] = new Vector3(0, 36 * i, 0);
		return r;
	}

	static AnimationCurve SceneCurve() { return new AnimationCurve(new Keyframe(0, 0), new Keyframe(5, 1)); }

	static Transform[] Targets() { return new[] { Obj("sceneTarget1").transform, Obj("sceneTarget2").transform }; }
}
