/*
 * Runs a two-answer quiz inside a lesson: showQuestion pauses the lesson's main sequence and hands
 * the question to TextManager. checkAnswers fills the fluid cylinder under whichever answer the
 * professor stands near until one stays full for 1.5 s, sends that choice to TextManager and
 * starts finishAnswer. finishAnswer fixes the cylinders, fades both sides to good or bad colors,
 * hides the answers after a wait and resumes the sequence once the voice audio stops. colorize
 * keeps one side's label and fluid colors in step.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class QuestionController : MonoBehaviour
{
    public Transform professor;
    public GameObject leftAnswer;
    public GameObject rightAnswer;


    public Transform leftFluidScale;
    public Transform rightFluidScale;
    public Renderer leftFluid;
    public Renderer rightFluid;

    public Color leftColor;
    public Color rightColor;

    public Color goodColor;
    public Color badColor;

    public Animation leftAnim;
    public Animation rightAnim;


    TextManager textManager;
    Lessons lesson;

    void Start()
    {
        textManager = (TextManager)FindObjectOfType(typeof(TextManager));
        lesson = (Lessons)FindObjectOfType(typeof(Lessons));
        
        // Answers start hidden with their base colors when both are assigned.
        if (leftAnswer != null && rightAnswer != null)
        {
            leftAnswer.SetActive(false);
            rightAnswer.SetActive(false);

            colorize(true, leftColor);
            colorize(false, rightColor);
        }



        

    }

    public void showQuestion(string tag)
    {
        lesson.getMainSequence().Pause();
        // Stopping by name only affects a checkAnswers started with its string name.
        StopCoroutine("checkAnswers");


        textManager.leftAnswerLabel.enabled = false;
        textManager.rightAnswerLabel.enabled = false;

        colorize(true, leftColor);
        colorize(false, rightColor);

        textManager.showQuestion(tag);
    }



    public  IEnumerator checkAnswers()
    {
        bool isLeft=true;



        // Fluid x scale runs from 0.08 (empty) to 1 (full), keeping the left cylinder's y and z
        // for both sides.
        Vector3 startFluid = new Vector3(8f/100f,  leftFluidScale.localScale.y, leftFluidScale.localScale.z);
        Vector3 endFluid = new Vector3(1f,  leftFluidScale.localScale.y, leftFluidScale.localScale.z);


        // Per side: t is seconds held near the answer, capped at 1.5; direction records whether
        // the professor was near last frame, so sounds and animations fire only on a change.
        var t = new float[2];
        var direction = new bool[2];

        while (true)
        {
            for (var i = 0; i < 2; i++)
            {
                var part = (i == 0 ? leftFluidScale : rightFluidScale);

                var distance = Vector3.Distance(professor.position, (i==0? leftAnswer:rightAnswer).transform.position);

                // Near means within 10 world units of that answer object.
                if (distance < 10f)
                {
                    if (!direction[i])
                    {
                        direction[i] = true;

                        textManager.sfxAudioSource[9].Stop();
                        textManager.playSfx("lekcje_rosnie_1", 1f);

                        if (part == leftFluidScale)
                        {
                            leftAnim.Stop();
                            leftAnim.Play("Cylinder_Start_Quiz_Anim");

                        }
                        else
                        {
                            rightAnim.Stop();
                            rightAnim.Play("Cylinder_Start_Quiz_Anim");
                        }
                    }

                    // Scale uses t before it advances: after 0.75 s near, x is 0.08 + 0.92 * 0.5 =
                    // 0.54.
                    part.transform.localScale = Vector3.Lerp(startFluid, endFluid, t[i] / 1.5f);
                    t[i] = Mathf.Clamp(t[i] + Time.deltaTime, 0f, 1.5f);
                }
                else
                {
                    if (direction[i])
                    {
                        direction[i] = false;
                        textManager.sfxAudioSource[9].Stop();

                        textManager.playSfx("lekcje_maleje_1", 1f);

                        if (part == leftFluidScale)
                        {
                            leftAnim.Stop();
                            leftAnim.Play("Cylinder_Stop_Quiz_Anim");
                        }
                        else
                        {
                            rightAnim.Stop();
                            rightAnim.Play("Cylinder_Stop_Quiz_Anim");
                        }
                    }

                    // Leaving resets the hold time and eases the scale 20% of the way back to
                    // empty each frame.
                    t[i] = 0f;
                    part.transform.localScale = Vector3.Lerp(part.transform.localScale, startFluid, 0.2f);
                }


            }

            //finish
            if (t[0] >= 1.5f)
            {
                // Left is tested first, so if both sides fill on the same frame left wins.
                isLeft = true;
                break;
            }
            else   if (t[1] >= 1.5f)
            {
                isLeft = false;
                break;
            }



            yield return null;
        }

        // The choice goes to TextManager before the visual result starts.
        textManager.sendAnswer(isLeft);
        StartCoroutine(finishAnswer(isLeft));

    }

    public  IEnumerator finishAnswer(bool isLeft)
    {
        StopCoroutine("checkAnswers");

        Transform upScale, downScale;

        if (isLeft)
        {  
            upScale = leftFluidScale;
            downScale = rightFluidScale;
        }
        else
        {
            upScale = rightFluidScale;
            downScale = leftFluidScale;
        }

        // Snaps the chosen side full and the other empty whatever their current scale.
        upScale.localScale = new Vector3(1f, upScale.localScale.y, upScale.localScale.z);
        downScale.localScale = new Vector3(0.08f, downScale.localScale.y, downScale.localScale.z);

        // Over 0.5 s each side fades from its base color to good or bad by TextManager.isLeftGood;
        // at t = 0.25 the blend factor is 2 * 0.25 = 0.5.
        for (float t = 0; t < 0.5f; t += Time.deltaTime)
        {

             colorize(true, Color.Lerp(leftColor, textManager.isLeftGood() ? goodColor : badColor, 1f / 0.5f * t));
             colorize(false, Color.Lerp(rightColor, !textManager.isLeftGood() ? goodColor : badColor, 1f / 0.5f * t));

            yield return null;
        }

        yield return new WaitForSeconds(2f);



        leftAnswer.SetActive(false);
        rightAnswer.SetActive(false);


        // Both cylinders reset to empty using the left cylinder's y and z.
        leftFluidScale.localScale =  rightFluidScale.localScale = new Vector3(0.08f, leftFluidScale.localScale.y, leftFluidScale.localScale.z);

        StartCoroutine(playSeqAfterAudio());

    } 

    IEnumerator playSeqAfterAudio()
    {
        // Resumes the main sequence only after the voice line finishes.
        while (textManager.voiceAudioSource.isPlaying)
            yield return null;

        lesson.getMainSequence().Play();
    }

    /// <summary>
    /// Sets one side's answer label and fluid material color together.
    /// </summary>
    void colorize(bool left, Color color)
    {
        if (left)
        {
            textManager.leftAnswerLabel.color =  color;
            leftFluid.material.color = color;
        }
        else
        {
            textManager.rightAnswerLabel.color = color;
            rightFluid.material.color = color;
        } 
        
    }


}
