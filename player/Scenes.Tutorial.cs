// The scene table: the tutorial, the old tutorial, the demo, the developers' scenes and the events-driven lesson.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterTutorial()
	{
		table[GameStatic.SceneTutorial] = () => Lab<Exp00>();
		table["tutorial"] = () => Lab<Tutorial>();
		table[GameStatic.SceneDemo] = () => Lab<ExpDemo>();
		table["experiment-test"] = () => Lab<ExpTest>();
		table["experiment-layout"] = Layout;
		table["experiment-events"] = Events;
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
