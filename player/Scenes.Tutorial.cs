// The scene table: the tutorial, the old tutorial, the demo, the developers' scenes and the events-driven lesson.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterTutorial()
	{
		table[GameStatic.SceneTutorial] = Tutorial00;
		table["tutorial"] = () => Lab<Tutorial>();
		table[GameStatic.SceneDemo] = () => Lab<ExpDemo>();
		table["experiment-test"] = () => Lab<ExpTest>();
		table["experiment-layout"] = Layout;
		table["experiment-events"] = Events;
	}

	// In camera mode step01 and step01d wait for their sequences to call the lesson back, and step04 shows and hides the
	// camera prompt (a label and two card pictures). The salt sequence outlasts step09's line, which waits for its end.
	static void Tutorial00()
	{
		Exp00 e = Lab<Exp00>();
		Send(e.sequence0aIntroStart, 0.9f, e, "next");
		Send(e.sequence1IsCard, 0.9f, e, "next");
		e.wL = Obj("wL", typeof(UILabel));
		e.label4 = Obj("label4", typeof(UITexture));
		e.label8 = Obj("label8", typeof(UITexture));
		e.Sequence4BeakerSalt.Duration = 5f;
	}

	// Two flask cards for the layout check to claim.
	static void Layout()
	{
		Lab<ExpLayout>();
		for (int i = 1; i <= 2; i++) {
			Marker m = Mark("flask" + i, new Vector3(20 * i, -40, 0));
			m.type = InstrumentType.KOLBA;
			m.gameObject.AddComponent<Flask>();
		}
	}

	// The cards, sequences and trackers that Resources/Events/experiment-events.txt names; the solution card takes
	// the beaker's place later, so it gets no id at the start.
	static void Events()
	{
		Exp e = Lab<Exp>(Chem(Chemicals.NOTHING, "salt", 1f, 1f, 1f));
		e.marker = new[] { e.markerProfessor, Mark("beakerMarker", new Vector3(20, -40, 0)), Mark("saltMarker", new Vector3(40, -40, 0)),
			Mark("waterMarker", new Vector3(60, -40, 0)), Mark("solutionMarker", new Vector3(80, -40, 0)) };
		e.marker[4].type = InstrumentType.NO_REGISTER_IN_START;
		e.sequence = new[] { Seq("saltBeaker") };
		e.tracker = new[] { Rows(Add<TrackerVert>("tracker_v1"), 2) };
	}
}
