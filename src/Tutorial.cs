/*
 * Tutorial experiment built on Experiment: initialization registers its step methods with addStep
 * in order and clears block. Steps play USSequencer cut scenes, show or hide TextManager symbols,
 * and register markers with Background once enough are in view. Some steps call NextStep directly
 * or start NextStepOnEndSequence with a sequence.
 */
using UnityEngine;

public class Tutorial : Experiment
{
    public Marker profMarker;
    public Marker eggMarker;
    public Marker beakerMarker;
    public Marker tubeMarker;
    public Marker saltMarker;

    public USSequencer tubeStand;
    public USSequencer tube2Stand;
    public USSequencer eggStand;
    public USSequencer saltStand;

    public USSequencer prof1;
    public USSequencer prof2;
    public USSequencer prof3;
    public USSequencer prof4;

    protected override void initialization()
    {
        base.initialization();
        
        addStep(new System.Action(step01));
        addStep(new System.Action(step03));
        addStep(new System.Action(step04));
        addStep(new System.Action(step05));

        addStep(new System.Action(step06));

        block = false;
    }

    void step01()
    {
        NextStep();
    }

    void step03()
    {
        // The professor marker is registered once at least one marker is in view.
        if (bg.getMarkerNumberInView() >= 1)
            bg.registerMarkerOnFreeId(profMarker);

        prof4.Play();
    }

    void step04()
    {
        prof3.Play();
        StartCoroutine(NextStepOnEndSequence(prof3));
    }

    void step05()
    {
        NextStep();
    }

    void step06()
    {
        if (IsFirst())
            textManager.showSymbol(SymbolType.SymbolIntro);

        // With five or more markers in view, the intro symbol is hidden and the egg, beaker, tube
        // and salt markers are registered.
        if (bg.getMarkerNumberInView() >= 5)
        {
            textManager.hideSymbol(SymbolType.SymbolIntro);
            bg.registerMarkerOnFreeId(eggMarker);
            bg.registerMarkerOnFreeId(beakerMarker);
            bg.registerMarkerOnFreeId(tubeMarker);
            bg.registerMarkerOnFreeId(saltMarker);
        }
    }

    void step07()
    {
        if (isConnected(saltMarker, tubeMarker, false))
        {
            textManager.showSymbol(SymbolType.SymbolWrong);
            NextStep();
        }
    }

    void step08()
    {
        textManager.hideSymbol(SymbolType.SymbolWrong);
        textManager.showSymbol(SymbolType.SymbolPour);

        // The pour symbol stays up until the tube and beaker markers are connected; then the
        // tubeStand sequence plays and NextStepOnEndSequence runs for it.
        if (isConnected(tubeMarker, beakerMarker))
        {
            textManager.hideSymbol(SymbolType.SymbolPour);
            tubeStand.Play();
            StartCoroutine(NextStepOnEndSequence(tubeStand));
        }
    }

    void step09()
    {
        if (isConnected(beakerMarker, saltMarker))
            NextStep();
    }

    void step10()
    {
        textManager.showSymbol(SymbolType.SymbolPour);
        tubeStand.Stop();

        if (isConnected(tubeMarker, beakerMarker))
        {
            textManager.hideSymbol(SymbolType.SymbolPour);
            tubeStand.Play();
            StartCoroutine(NextStepOnEndSequence(tubeStand));
        }
    }

    void step11()
    {
        if (isConnected(eggMarker, beakerMarker))
        {
            eggStand.Play();
        }
    }
}
