// The scene table: experiment scenes 13 to 23 (with the test 20T). Lab<T>() builds the lesson and its cards, sequences and trackers.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterPartB()
	{
		table["experiment-13"] = () => Lab<Exp13>();
		table["experiment-14"] = () => Lab<Exp14>();
		table["experiment-15"] = () => Lab<Exp15>();
		table["experiment-16"] = () => Lab<Exp16>();
		table["experiment-17"] = () => Lab<Exp17>();
		table["experiment-18"] = () => Lab<Exp18>();
		table["experiment-19"] = () => Rows(Lab<Exp19>().tracker_v1, 6);
		table["experiment-20"] = () => Lab<Exp20>();
		table["experiment-20T"] = Exp20T;
		table["experiment-21"] = () => Lab<Exp21>();
		table["experiment-22"] = () => Lab<Exp22>();
		table["experiment-23"] = () => Lab<Exp23>();
	}

	// The four salts' places, the boats they go to, and the trough's flames, each holding the four colours (off until lit).
	static void Exp20T()
	{
		Exp20T e = Lab<Exp20T>();
		e.saltPos = new GameObject[4];
		e.boatPos = new GameObject[4];
		e.rynnaDummyParticle = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			e.saltPos[i] = Obj("salt" + i);
			e.boatPos[i] = Obj("boat" + i, e.markerRynna.transform);
			e.boatPos[i].transform.localPosition = new Vector3(i, 0, 0);
			e.rynnaDummyParticle[i] = Obj("flame" + i, e.markerRynna.transform);
			foreach (string c in new[] { "Particle_czerwony", "Particle_zielony", "Particle_niebieski", "Particle_zolty" })
				Obj(c, e.rynnaDummyParticle[i].transform).SetActive(false);
		}
	}
}
