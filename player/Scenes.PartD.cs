// The scene table: experiments 33-42 (lessons part D).
public static partial class Scenes
{
	static void RegisterPartD()
	{
		table["experiment-33"] = () => Lab<Exp33>();
		table["experiment-34"] = () => Lab<Exp34>();
		table["experiment-35"] = Exp35;
		table["experiment-36"] = () => Lab<Exp36>();
		table["experiment-37"] = () => Lab<Exp37>();
		table["experiment-38"] = () => Lab<Exp38>();
		table["experiment-39"] = () => Lab<Exp39>();
		table["experiment-39T"] = () => Lab<Exp39T>();
		table["experiment-40"] = () => Lab<Exp40>();
		table["experiment-41"] = () => Lab<Exp41>();
		table["experiment-42"] = () => Lab<Exp42>();
	}

	// Each tool's timeline objects, switched on for the tool that is tried.
	static void Exp35()
	{
		Exp35 e = Lab<Exp35>();
		e.separatorTimelines = new[] { Obj("separatorTimeline") };
		e.filterTimelines = new[] { Obj("filterTimeline") };
		e.magnetTimelines = new[] { Obj("magnetTimeline") };
	}
}
