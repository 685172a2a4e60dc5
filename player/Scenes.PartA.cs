// The scene table: lessons of part A (experiments 02 to 12). Each lesson's cards, sequences and trackers come from Lab<T>().

public static partial class Scenes
{
	static void RegisterPartA()
	{
		table["experiment-02"] = () => Lab<Exp02>();
		table["experiment-02b"] = () => Lab<Exp02b>();
		table["experiment-03"] = () => Lab<Exp03>();
		table["experiment-04"] = () => Lab<Exp04>();
		table["experiment-05"] = () => Lab<Exp05>(Chem(Chemicals.KMnO4, "manganate", 0.5f, 0f, 0.5f), Chem(Chemicals.Gliceryna, "glycerine", 1f, 1f, 1f));
		table["experiment-06"] = () => Lab<Exp06>();
		table["experiment-07"] = () => Lab<Exp07>();
		table["experiment-08"] = () => Lab<Exp08>();
		table["experiment-09"] = () => Lab<Exp09>();
		table["experiment-10"] = () => {
			Exp10 e = Lab<Exp10>();
			// step06 waits for its sequence to call the lesson back.
			Send(e.sequence4SolutionBFlask, 0.9f, e, "next_step");
		};
		table["experiment-11"] = () => {
			Exp11 e = Lab<Exp11>();
			e.levelBeakerEtOH = Add<EXPLegacyAnimator>("levelBeakerEtOH", e.sequence1BeakerEtOH.transform);
			e.levelBeakerH2O = Add<EXPLegacyAnimator>("levelBeakerH2O", e.sequence2BeakerH2O.transform);
		};
		table["experiment-12"] = () => Lab<Exp12>();
	}
}
