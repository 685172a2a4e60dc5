/*
 * Once at least two cards are in view, hides the intro symbol, registers unlitMarker and
 * normalMarker on free ids and advances to never, an empty step that itself never calls NextStep.
 */
using UnityEngine;

// Doświadczenie do testów.
public class ExpTest : Experiment {
	public Marker unlitMarker;
	public Marker normalMarker;

	protected override void initialization() {
		base.initialization();

		addStep(waitFor5Markers);
		addStep(never);

		block = false;
	}

	void waitFor5Markers() {
		if (IsFirst()) {
			textManager.setWhiteMessageOnTag("showCards");
			textManager.setTitleMessage();
			textManager.showSymbol(SymbolType.SymbolIntro);
		}


		if (bg.getMarkerNumberInView() >= 2) {
			textManager.hideSymbol(SymbolType.SymbolIntro);

			bg.registerMarkerOnFreeId(unlitMarker);
			bg.registerMarkerOnFreeId(normalMarker);
			NextStep();
		}
	}

	void never() {
		//nothing
	}
}
