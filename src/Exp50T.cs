	/*
	 * Drives a card-based experiment as an ordered list of steps. Once enough cards are seen, it
	 * registers eight markers and reveals them one by one. It then waits for the user to bring
	 * specific card pairs together, and plays the matching USSequencer for each pair. Three rounds
	 * of pair matching share the inherited blockConnection array and the ace, fru and glu flags:
	 * silver nitrate with acetone, fructose and glucose; the stand with the same three; and the
	 * professor with fructose and glucose. The flags carry a started reaction into a later call or
	 * step, so its tracker label can be shown there. The ubywanie counter is shared by the
	 * sprawdzakolejnosc methods and counts how many first-round reactions have started.
	 */
	using UnityEngine;
using System.Collections.Generic;

public class Exp50T : Experiment {
    /// <summary>
    /// Timelines started when a card pair is joined; Sequence9Yupi is played for every professor
    /// pairing in both step06a and step08.
    /// </summary>
    public USSequencer Sequence0AzSrAceton;
    public USSequencer Sequence1AzSrFruktoza;
    public USSequencer Sequence2AzSrGluoza;
    public USSequencer Sequence01AmoniakAzSr;
    public USSequencer Sequence4BurnerStand;
    public USSequencer Sequence5StandFruktoza;
    public USSequencer Sequence6StandGlukoza;
    public USSequencer Sequence7Benzochinon;
    public USSequencer Sequence8StandAceton;
    public USSequencer Sequence9Yupi;


    
    /// <summary>
    /// Cards registered in waitForMarkers; each stays hidden until its own step02 reveal step shows
    /// its objects.
    /// </summary>
    public Marker markerAceton;
    public Marker markerAzotanSr;
    public Marker markerFruktoza;
    public Marker markerGlukoza;
    public Marker markerStand;
    public Marker markerBurner;
    public Marker markerAmoniak;

	private bool isPlaying = false;
    
    

    /// <summary>
    /// Four objects per reacting card, one per position in the order of reactions; the
    /// sprawdzakolejnosc method for that card activates the one whose number matches ubywanie.
    /// </summary>
    public GameObject ubywa1;
    public GameObject ubywa2;
    public GameObject ubywa3;
    public GameObject ubywa4;

    public GameObject ubywa21;
    public GameObject ubywa22;
    public GameObject ubywa23;
    public GameObject ubywa24;

    public GameObject ubywa31;
    public GameObject ubywa32;
    public GameObject ubywa33;
    public GameObject ubywa34;

    public GameObject ubywa41;
    public GameObject ubywa42;
    public GameObject ubywa43;
    public GameObject ubywa44;

    /// <summary>
    /// Count of first-round reactions started so far; each sprawdzakolejnosc call increments it
    /// before its switch, and it is not reset in this class.
    /// </summary>
    private int ubywanie=0;

    /// <summary>
    /// Label slots: tracker0 holds the nitrate text, tracker1 acetone, tracker2 glucose and
    /// tracker3 fructose, as step04, showtracker, step07 and step09 assign them.
    /// </summary>
    public TrackerVert tracker0;
    public TrackerVert tracker1;
    public TrackerVert tracker2;
    public TrackerVert tracker3;

    /// <summary>
    /// Set when a reaction starts and read on a later call by showtracker, step07 or step09, which
    /// show the matching label.
    /// </summary>
    bool ace = false;
    bool fru;
    bool glu;
    bool glukoza2;
    bool fruktoza2;

    /// <summary>
    /// Animator integer parameter; step01 sets it to 2.
    /// </summary>
    private string customAnimation = "CustomAnimation";
    /// <summary>
    /// Pair lists for the matching rounds, each filled on the first call of its step; a pair's
    /// index is also its index in the areConnected result and in blockConnection.
    /// </summary>
    private List<Marker[]> matchConnections = new List<Marker[]>();
    private List<Marker[]> matchConnections2 = new List<Marker[]>();
    private List<Marker[]> matchConnections3 = new List<Marker[]>();
    private List<Marker[]> matchConnections4 = new List<Marker[]>();


    /// <summary>
    /// The order of the addStep calls is the order the steps run. The stop step after step01 only
    /// logs, so it never calls NextStep itself.
    /// </summary>
    protected override void initialization() {
        base.initialization();


        addStep(waitForMarkers);
        markerProfessor.disableGlow();
        addStep(step01); //profesor
        addStep(stop);
        addStep(step01a); //cześć
        addStep(step01b); //1 krok
        addStep(step02_0); //azotan srebra
        addStep(step02_1);
        addStep(step02_2);
        addStep(step02_4);
        addStep(step02_5);
        addStep(step02_6);
        addStep(step02_7);
        addStep(step040);
        addStep(step04);
        addStep(step04a);
        addStep(step05);
        addStep(step05a);
        addStep(step05aa);
        addStep(step05aaa);
        addStep(step06);
        addStep(step06a);
        addStep(step07);
        addStep(step08);
        addStep(step09);
        block = false;
    }

    /// <summary>
    /// Polls until the cards in view reach the count that textManager reports. It then hides every
    /// marker, the professor included, and registers each on a free id before advancing, so later
    /// steps can reveal them one at a time.
    /// </summary>
    void waitForMarkers() {
        if (IsFirst()) {
            textManager.setWhiteMessageOnTag("showCards");
            textManager.setTitleMessage();
            textManager.showSymbol(SymbolType.SymbolIntro);
        }

        if (bg.getMarkerNumberInView() >= textManager.howMuchCards()) {
            textManager.hideSymbol(SymbolType.SymbolIntro);

            markerProfessor.hideObjects();
            bg.registerMarkerOnFreeId(markerProfessor);

            markerAzotanSr.hideObjects();
            bg.registerMarkerOnFreeId(markerAzotanSr);
            markerGlukoza.hideObjects();
            bg.registerMarkerOnFreeId(markerGlukoza);
            markerFruktoza.hideObjects();
            bg.registerMarkerOnFreeId(markerFruktoza);
            markerAceton.hideObjects();
            bg.registerMarkerOnFreeId(markerAceton);
            markerAmoniak.hideObjects();
            bg.registerMarkerOnFreeId(markerAmoniak);
            markerStand.hideObjects();
            bg.registerMarkerOnFreeId(markerStand);
            markerBurner.hideObjects();
            bg.registerMarkerOnFreeId(markerBurner);
            NextStep();
        }
    }

    private void next_step() {
        NextStep();
    }


    /// <summary>
    /// showObjects runs on every call. The animation value and NextStep happen only on the first
    /// call, and only when animatorProf is set, so without an animator this step does not advance
    /// by itself.
    /// </summary>
    private void step01() {
        markerProfessor.showObjects();
        if (animatorProf && IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01");                         
            animatorProf.SetInteger(customAnimation, 2);
            NextStep();
        }
    }

    private void stop() {
        if (IsFirst() && GlDeb.step) Debug.Log("Stop");
    }
    private void next() {
        NextStep();
    }
    
    /// <summary>
    /// Greeting narration started once; advances when the audio ends, whereas step01b advances at a
    /// voice checkpoint.
    /// </summary>
    private void step01a() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01a");             
            textManager.playVoice("experiment-50T_step-09");            
            StartCoroutine(NextStepOnEndAudio());
        }
    }

    private void step01b() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step01b");             
            textManager.playVoice("experiment-50T_step-01");            
            StartCoroutine(NextStepOnCheckPoint());
        }
    }

   /// <summary>
   /// step02_0 to step02_7 each show one card's objects and its name label. All but the last
   /// advance on a voice checkpoint; the burner step waits for the audio to end.
   /// </summary>
   private void step02_0() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_0");
        markerAzotanSr.showObjects();
        markerAzotanSr.showTracker("markerAzotanSr");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_1() {
        if (IsFirst() && GlDeb.step) Debug.Log("Play SEQUENCE: step02_1");
        markerGlukoza.showObjects();
        markerGlukoza.showTracker("markerGlukoza");
        StartCoroutine(NextStepOnCheckPoint());
    }

    private void step02_2() {
        if (IsFirst()  && GlDeb.step) Debug.Log("Play SEQUENCE: step02_2");
        markerFruktoza.showObjects();
        markerFruktoza.showTracker("markerFruktoza");
        StartCoroutine(NextStepOnCheckPoint());
    }
    
    private void step02_4() {
        if (IsFirst()  && GlDeb.step) Debug.Log("Play SEQUENCE: step02_4");
        markerAceton.showObjects();
        markerAceton.showTracker("markerAceton");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02_5() {
        if (IsFirst()  && GlDeb.step) Debug.Log("Play SEQUENCE: step02_5");
        markerAmoniak.showObjects();
        markerAmoniak.showTracker("markerAmoniak");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02_6() {
        if (IsFirst()  && GlDeb.step) Debug.Log("Play SEQUENCE: step02_6");
        markerStand.showObjects();
        markerStand.showTracker("markerStand");
        StartCoroutine(NextStepOnCheckPoint());
    }
    private void step02_7() {
        if (IsFirst()  && GlDeb.step) Debug.Log("Play SEQUENCE: step02_7");
        markerBurner.showObjects();
        markerBurner.showTracker("markerBurner");
        StartCoroutine(NextStepOnEndAudio());
        
    }

//dodawanie amoniaku
    private void step040() {
        // The voice starts once, but the connection test runs on every call. When the nitrate and
        // ammonia cards meet, their sequence plays and the step ends after it finishes.
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step040");
            textManager.playVoice("experiment-50T_step-08");   
        }
        
        if (isConnected(markerAzotanSr, markerAmoniak)) {
            Sequence01AmoniakAzSr.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence01AmoniakAzSr));
        }
    }

    /// <summary>
    /// On the first call, labels the nitrate card with a text on tracker0 and a test-tube tracker,
    /// then starts the narration; the step ends with the audio.
    /// </summary>
    private void step04() {

        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04");
            textManager.playSfx(SFXType.Marker2D);         
            tracker0.showTracker(0, textManager.texts["trackerKomZwSrebra"].text);
            markerAzotanSr.showTracker("trackerProbowka"); 

            textManager.playVoice("experiment-50T_step-02");  
        }
        StartCoroutine(NextStepOnEndAudio());        
    }

    /// <summary>
    /// First round. On the first call it builds the three nitrate pairs and a fresh blockConnection
    /// of length 3. The else-if chain starts at most one reaction per call, with priority acetone,
    /// then fructose, then glucose. Each start blocks its pair, advances ubywanie and sets the
    /// card's flag.
    /// </summary>
    private void step04a()  {
        if (IsFirst()) {
        matchConnections.Add(new Marker[] { markerAzotanSr, markerAceton });
        matchConnections.Add(new Marker[] { markerAzotanSr, markerFruktoza });
        matchConnections.Add(new Marker[] { markerAzotanSr, markerGlukoza });
        blockConnection = new bool[matchConnections.Count];
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
        }
    // Runs before the connection test, so a flag set on the previous call is shown and cleared
    // now. Example: acetone joined on one call gets its label on tracker1 on the next call.
    showtracker();
    var b = areConnected(matchConnections,true , blockConnection);
            if (b[0]) {
                sprawdzakolejnosc1();
                blockConnection[0] = true;
                ace = true;
                Sequence0AzSrAceton.Play();
                StartCoroutine(waitForEndSequenceAndAudio(Sequence0AzSrAceton));
            }
            else if (b[1]) {
                sprawdzakolejnosc2();
                blockConnection[1] = true;
                fru = true;
                Sequence1AzSrFruktoza.Play();
                StartCoroutine(waitForEndSequenceAndAudio(Sequence1AzSrFruktoza));
            }
            else if (b[2]) {
                    sprawdzakolejnosc3();
                blockConnection[2] = true;
                glu = true;
                Sequence2AzSrGluoza.Play();
                StartCoroutine(waitForEndSequenceAndAudio(Sequence2AzSrGluoza));
            }
            else if(blockConnection[0]&& blockConnection[1] && blockConnection[2]){
                            StartCoroutine(NextStepSec(0.2f));
            }
    }



/// <summary>
/// The ifs are independent, so more than one label can appear in one call; all three flags are
/// cleared afterwards whether set or not.
/// </summary>
void showtracker() {
    if(ace){
    textManager.playSfx(SFXType.Marker2D);         
            tracker1.showTracker(0, textManager.texts["trackerZw+Ace"].text); 
            markerAceton.showTracker("trackerProbowka");
    }
            if(fru){
                        textManager.playSfx(SFXType.Marker2D);         
            tracker3.showTracker(0, textManager.texts["trackerZw+Fru"].text);
            markerFruktoza.showTracker("trackerProbowka");
                } 
                            if(glu){
                        textManager.playSfx(SFXType.Marker2D);         
            tracker2.showTracker(0, textManager.texts["trackerZw+Glu"].text); 
            markerGlukoza.showTracker("trackerProbowka");
                } 
            
            ace = false;
            fru = false;
            glu = false;
}
/// <summary>
/// Worked example: with acetone first, ubywanie becomes 1 and ubywa1 is activated. If fructose
/// follows, sprawdzakolejnosc2 sees 2 and activates ubywa22; glucose third activates ubywa33. A
/// value above 4 matches no case and activates nothing.
/// </summary>
void sprawdzakolejnosc1()
{
ubywanie++;
switch (ubywanie) {
        case 1:
            ubywa1.SetActive(true);

            break;
        case 2:
            ubywa2.SetActive(true);
    
            break;
        case 3:
            ubywa3.SetActive(true);
    
            break;
        case 4:
            ubywa4.SetActive(true);
                
            break; 
    
    }
}

/// <summary>
/// Same counter rule as sprawdzakolejnosc1, applied to ubywa21 to ubywa24 for fructose.
/// </summary>
void sprawdzakolejnosc2()
{
ubywanie++;
switch (ubywanie) {
        case 1:
            ubywa21.SetActive(true);

            break;
        case 2:
            ubywa22.SetActive(true);
    
            break;
        case 3:
            ubywa23.SetActive(true);
    
            break;
        case 4:
            ubywa24.SetActive(true);
                
            break;   
    
    }

}
/// <summary>
/// Same counter rule, applied to ubywa31 to ubywa34 for glucose.
/// </summary>
void sprawdzakolejnosc3()
{
ubywanie++;
switch (ubywanie) {
        case 1:
            ubywa31.SetActive(true);

            break;
        case 2:
            ubywa32.SetActive(true);
    
            break;
        case 3:
            ubywa33.SetActive(true);
    
            break;
        case 4:
            ubywa34.SetActive(true);
                
            break;   
    
    }

}
/// <summary>
/// Same counter rule, applied to ubywa41 to ubywa44.
/// </summary>
void sprawdzakolejnosc4()
{
ubywanie++;
switch (ubywanie) {
        case 1:
            ubywa41.SetActive(true);

            break;
        case 2:
            ubywa42.SetActive(true);
    
            break;
        case 3:
            ubywa43.SetActive(true);
    
            break;
        case 4:
            ubywa44.SetActive(true);
                
            break;   
    
    }

}
//palnik stojak
    private void step05() {
        // The voice starts once; the burner and stand must then be joined, after which their
        // sequence plays and the step waits for it to end.
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05tuuu");
            textManager.playVoice("experiment-50T_step-03");  
        }
        
        if (isConnected(markerBurner, markerStand)) {
            Sequence4BurnerStand.Play();
            StartCoroutine(NextStepOnEndSequence(Sequence4BurnerStand));
        }
    }

    /// <summary>
    /// Once the burner has been joined to the stand, unregisters and resets the burner card on the
    /// first call, then waits for the audio to end.
    /// </summary>
    private void step05a() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05a");

            
            bg.unregisterMarker(markerBurner);
            markerBurner.reset();
            
        }

        StartCoroutine(NextStepOnEndAudio()); 

    }

    private void step05aa() {
        if (IsFirst()) {
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05aa");
            textManager.playVoice("experiment-50T_step-04");  
        }
        
        StartCoroutine(NextStepOnEndAudio());
    }


    /// <summary>
    /// Second round, on the same scheme as step04a with the stand card and a new blockConnection of
    /// length 3. It shows no tracker labels and does no ubywanie counting; acetone, fructose and
    /// glucose again take priority in that order.
    /// </summary>
    private void step05aaa() {

        if (IsFirst()) {
        matchConnections2.Add(new Marker[] { markerStand, markerAceton });
        matchConnections2.Add(new Marker[] { markerStand, markerFruktoza });
        matchConnections2.Add(new Marker[] { markerStand, markerGlukoza });
        blockConnection = new bool[matchConnections2.Count];
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step05aaaa");
        }
        var b = areConnected(matchConnections2, true , blockConnection);
            if (b[0]) {
                blockConnection[0] = true;
                Sequence8StandAceton.Play();

                StartCoroutine(waitForEndSequenceAndAudio(Sequence8StandAceton));
            }
            else if (b[1]) {
                blockConnection[1] = true;
                
                Sequence5StandFruktoza.Play();
                StartCoroutine(waitForEndSequenceAndAudio(Sequence5StandFruktoza));
            }
            else if (b[2]) {
                blockConnection[2] = true;
                Sequence6StandGlukoza.Play();
                StartCoroutine(waitForEndSequenceAndAudio(Sequence6StandGlukoza));
            }
            else if(blockConnection[0]&& blockConnection[1] && blockConnection[2]){
            StartCoroutine(NextStepSec(0.2f));
            return;
            }
    }


private void step06() {
    if(IsFirst()){
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step05b");
        textManager.playVoice("experiment-50T_step-05");  
    }
    
        StartCoroutine(NextStepOnEndAudio());
}
/// <summary>
/// Third round over the professor pairs. It advances as soon as either pair is blocked, so only one
/// pairing happens here and the other is left for step08.
/// </summary>
private void step06a(){
        if (IsFirst()) {
        matchConnections3.Add(new Marker[] { markerProfessor, markerFruktoza });
        matchConnections3.Add(new Marker[] { markerProfessor, markerGlukoza });
        blockConnection = new bool[matchConnections3.Count];
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
        }
        var b = areConnected(matchConnections3,true , blockConnection);
            if (b[0]) {
                fru = true;
                blockConnection[0] = true;
                // The same sequence serves both pairings here and in step08, so it is rewound to
                // zero before each Play to start from the beginning.
                Sequence9Yupi.SetPlaybackTime(0f);
                Sequence9Yupi.Play();
                StartCoroutine(waitForEndSequenceAndAudio(Sequence9Yupi));
              
            }
            else if (b[1]) {
                glu = true;
                blockConnection[1] = true;
                Sequence9Yupi.SetPlaybackTime(0f);
                Sequence9Yupi.Play();
                StartCoroutine(waitForEndSequenceAndAudio(Sequence9Yupi));
           
            }
            else if(blockConnection[0]|| blockConnection[1]){
            StartCoroutine(NextStepSec(0.2f));
            return;
            }
    }

/// <summary>
/// Shows the mirror label on the tracker of whichever card reacted in step06a, then clears both
/// flags so that step09 shows only the step08 result.
/// </summary>
private void step07()
{
if(IsFirst()){
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step05b");
        if(glu){
            textManager.playSfx(SFXType.Marker2D);         
            tracker2.showTracker(0, textManager.texts["trackerLustro"].text);
        }
        if(fru){
            textManager.playSfx(SFXType.Marker2D);         
            tracker3.showTracker(0, textManager.texts["trackerLustro"].text);
        }
        fru = false;
        glu = false;
        textManager.playVoice("experiment-50T_step-06");  
    }
StartCoroutine(NextStepOnEndAudio());
}

    /// <summary>
    /// Creates no new blockConnection. It reuses step06a's array, whose index order matches
    /// matchConnections4, so the pairing done in step06a already counts. Example: fructose joined
    /// in step06a leaves {true,false}; joining glucose now sets index 1 and glu, and on a later
    /// call both are true and the step advances.
    /// </summary>
    private void step08()
    {
if(IsFirst()){ 
        matchConnections4.Add(new Marker[] { markerProfessor, markerFruktoza });
        matchConnections4.Add(new Marker[] { markerProfessor, markerGlukoza });
            if (GlDeb.step) Debug.Log("Play SEQUENCE: step04a");
        }
        var b = areConnected(matchConnections4,true , blockConnection);
            if (b[0]) {
                blockConnection[0] = true;
                fru = true;
                Sequence9Yupi.SetPlaybackTime(0f);
                Sequence9Yupi.Play();
                StartCoroutine(waitForEndSequenceAndAudio(Sequence9Yupi));
            }
            else  if (b[1] ) {
                blockConnection[1] = true;
                glu = true;
                Sequence9Yupi.SetPlaybackTime(0f);
                Sequence9Yupi.Play();
                StartCoroutine(waitForEndSequenceAndAudio(Sequence9Yupi));
            }
            else if(blockConnection[0] && blockConnection[1]){
                StartCoroutine(NextStepSec(0.2f));
                return;
            }
    }


/// <summary>
/// Shows the mirror label for the pairing made in step08, then narrates; fru and glu stay set here.
/// </summary>
private void step09()
{
if(IsFirst()){
        if (GlDeb.step) Debug.Log("Play SEQUENCE: step05b");
        if(glu){
            textManager.playSfx(SFXType.Marker2D);         
            tracker2.showTracker(0, textManager.texts["trackerLustro"].text);
        }
        if(fru){
            textManager.playSfx(SFXType.Marker2D);         
            tracker3.showTracker(0, textManager.texts["trackerLustro"].text);
        }
        textManager.playVoice("experiment-50T_step-07");  
    }
StartCoroutine(NextStepOnEndAudio());
}

}
