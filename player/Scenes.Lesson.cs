// The scene table: lesson scenes. A lesson has the common objects, its cards, the Lessons script with its timeline,
// a two-answer quiz and one main sequence whose message events mark the check points, speak and ask the questions.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterLesson()
	{
		table["lesson-01"] = Lesson01;
	}

	// Check points at 0, 4 and 6 s; the question at 4.5 s; the sequence ends at 9 s.
	static void Lesson01()
	{
		TextManager tm;
		Lessons lesson = Lesson(out tm, new Vector3(100, 40, 0), new Vector3(140, 40, 0), "acidFlask", "baseFlask");
		USSequencer main = Seq("sequenceEN");
		main.Duration = 9f;
		Send(main, 0f, lesson, "stopRewinding");
		Send(main, 0f, tm, "playVoice", "lesson-01_step-01");
		Send(main, 4f, lesson, "stopRewinding");
		Send(main, 4.5f, lesson, "showQuestion", "lesson-01_q1");
		Send(main, 6f, lesson, "stopRewinding");
		Send(main, 6f, tm, "playVoice", "lesson-01_step-02");
	}

	// The common objects, the professor card and the other cards (all below the bench), the lesson with its timeline and
	// motion blur, and the quiz: answers A and B (buttons too) at the given places.
	static Lessons Lesson(out TextManager tm, Vector3 a, Vector3 b, params string[] cards)
	{
		tm = Common();
		foreach (string s in new[] { "lekcje_pytanie", "lekcje_odpowiedz", "lekcje_czekanie", "lekcje_rosnie_1", "lekcje_maleje_1",
			"lekcje_zla_odpowiedz", "lekcje_dobra_odpowiedz" }) tm.sfxList.Add(AudioClip.Create(s, 0.5f));
		MotionBlur blur = tm.gameObject.AddComponent<MotionBlur>();
		blur.enabled = false;
		Marker professor = ProfessorCard();
		for (int i = 0; i < cards.Length; i++) Mark(cards[i], new Vector3(20 * (i + 1), -40, 0));

		Lessons lesson = Add<Lessons>("Lesson");
		lesson.rewindBlur = blur;
		lesson.timeline = Obj("timeline");
		Transform tl = lesson.timeline.transform;
		Obj("tl_cursor", tl);
		Obj("tl_point", tl, typeof(UITexture), typeof(UIButtonScale), typeof(CheckPointButton));
		Obj("tl_line", tl, typeof(UISprite));
		Obj("tl_text", tl, typeof(UILabel));
		Obj("tl_left", tl);
		Obj("tl_right", tl);

		QuestionController qc = Add<QuestionController>("Quiz");
		qc.professor = professor.transform;
		qc.leftAnswer = Button("answerA", null, tm.sendAnswerLeft).gameObject;
		qc.rightAnswer = Button("answerB", null, tm.sendAnswerRight).gameObject;
		qc.leftAnswer.transform.position = a;
		qc.rightAnswer.transform.position = b;
		return lesson;
	}
}
