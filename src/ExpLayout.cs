using UnityEngine;

// Doświadczenie o ilości wykrytych markerów.
public class ExpLayout : Experiment {
    private Marker marker1;
    private Marker marker2;

    protected override void initialization() {
        base.initialization();

        addStep(waitFor5Markers);
        addStep(cleanTable);
        block = false;
    }

    /// <summary>
    /// Waits for five markers, then claims two free flask markers and fills them with HCl and NaOH.
    /// </summary>
    void waitFor5Markers() {
        if (IsFirst()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        if (bg.getMarkerNumberInView() >= 5) {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            // registerFreeMarkerOnFreeId can return null, so the flask setup is skipped when no
            // free flask marker is found.
            marker1 = bg.registerFreeMarkerOnFreeId(InstrumentType.KOLBA);
            if (marker1 != null) {
                Flask flask1 = marker1.GetComponent(typeof(Flask)) as Flask;
                if (flask1 != null) flask1.chemicalType = Chemicals.HCl;
            }
            if (marker1 != null) marker1.hideObjects();

            marker2 = bg.registerFreeMarkerOnFreeId(InstrumentType.KOLBA);
            if (marker2 != null) {
                Flask flask2 = marker2.GetComponent(typeof(Flask)) as Flask;
                if (flask2 != null) flask2.chemicalType = Chemicals.NaOH;
            }
            if (marker2 != null) marker2.hideObjects();
            NextStep();
        }

    }

    /// <summary>
    /// Moves on only after every card has left the view (in mouse mode, where every card stays in
    /// view, at once), once the audio ends.
    /// </summary>
    private void cleanTable() {
        if (IsFirst()) textManager.playVoice("experiment-01_step-12");

        if (bg.getMarkerNumberInView() == 0 || !GameStatic.cameraMode) StartCoroutine(NextStepOnEndAudio());

    }
}
