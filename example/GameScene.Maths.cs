/*
 * Builds the maths side of the game scene: a top-level object holding the question controller, the
 * fortune teller and its three wizards, the Incident view with the chance and quiz dialogs and the
 * timed question panel, the continue-screen question, and the report, run-stats, stats and options
 * views. BuildMathsPart wires everything into the FortuneTellerController and then calls
 * BuildContinueQuestion and BuildMathsScreens. Answer buttons are built once with no parent and
 * turned into prefabs through Host.MakePrefab, and NameByPlace later names each instance after its
 * position among its siblings. Panels from TellerPanel and ReportPanel start at zero scale or off
 * to one side and appear only when their disabled tweens are played.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>The maths part of the game scene: the question generator, the fortune teller with its three wizards and
/// its dialogs, the continue question, the maths report, the run stats, the stats page and the difficulty setting.</summary>
public static partial class Scenes
{
	static partial void BuildMathsPart()
	{
		GameController gameController = GameControllerObject;
		// The MathsMCController and the FortuneTellerController share this parentless object,
		// while each wizard gets its own child object.
		GameObject maths = Make("MathsControllers", null, typeof(MathsMCController));
		FortuneTellerController teller = maths.AddComponent<FortuneTellerController>();
		teller.mapWizard = Add<MapWizard>("MapWizard", maths);
		teller.quickMathWizard = Add<QuickMathWizard>("QuickMathWizard", maths);
		teller.lifeWizard = Add<LifeWizard>("LifeWizard", maths);

		GameObject incident = View("Incident", UIViewType.Incident);
		teller.uiLabel_description = Add<UILabel>("Description", incident);
		GameObject chance = TellerPanel("ChanceDialog", incident);
		// This depends on quickMathWizard having been assigned above; the chance dialog's item and
		// character sprites belong to that wizard, not to the teller.
		teller.quickMathWizard.itemSprite = Add<UISprite>("ChanceItem", chance);
		teller.quickMathWizard.characterSprite = Add<UISprite>("ChanceCharacter", chance);
		TellerButton("ChanceAccept", chance, FortuneTellerBtn.ButtonType.Continue);
		TellerButton("ChanceSkip", chance, FortuneTellerBtn.ButtonType.Skip);
		GameObject quiz = TellerPanel("QuizDialog", incident);
		TellerButton("QuizAccept", quiz, FortuneTellerBtn.ButtonType.Continue);
		TellerButton("QuizSkip", quiz, FortuneTellerBtn.ButtonType.Skip);
		// One dialog an incident type, by the type's number (Chance 0, Quiz 2); a death asks at once.
		teller.dialogTweens = new List<UITweener> { chance.GetComponent<UITweener>(), null, quiz.GetComponent<UITweener>() };

		// The question panel has the same zero-scale setup as the dialogs, but its tween is kept
		// in questionTween rather than in dialogTweens.
		GameObject question = TellerPanel("Question", incident);
		teller.questionTween = question.GetComponent<UITweener>();
		teller.uiLabel_question = Add<UILabel>("QuestionText", question);
		teller.uiLabel_CountDown = Add<UILabel>("CountDown", question);
		teller.countdown_frame_sprite = Add<UISprite>("CountDownFrame", question);
		teller.uiGrid_Ans = Add<UIGrid>("Answers", question);
		teller.wingSprite = Add<UISprite>("Wings", question);
		teller.helmetSprite = Add<UISprite>("Helmet", question);
		teller.shieldSprite = Add<UISprite>("Shield", question);
		teller.bootSprite = Add<UISprite>("Boots", question);
		// Made with no parent so it can become the answer prefab; NameByPlace then gives each copy
		// placed in the grid a name such as Answer1 or Answer2.
		FortuneTellerBtn answer = TellerButton("AnswerBtn", null, FortuneTellerBtn.ButtonType.Answer);
		answer.gameObject.AddComponent<NameByPlace>().prefix = "Answer";
		teller.go_btn = Host.MakePrefab(answer.gameObject);

		BuildContinueQuestion(gameController);
		BuildMathsScreens();
	}

	/// <summary>A dialog or question panel, hidden at scale 0 until the fortune teller plays its tween.</summary>
	static GameObject TellerPanel(string name, GameObject parent)
	{
		// With from at zero and the local scale already zero, the panel stays invisible until its
		// disabled 0.3-second tween is played.
		TweenScale tween = Add<TweenScale>(name, parent);
		tween.from = Vector3.zero;
		tween.duration = 0.3f;
		tween.enabled = false;
		tween.transform.localScale = Vector3.zero;
		return tween.gameObject;
	}

	static FortuneTellerBtn TellerButton(string name, GameObject parent, FortuneTellerBtn.ButtonType type)
	{
		// The sliced sprite and the FortuneTellerBtn sit on the same object, so bgSprite is the
		// button's own background; the answer text goes in a child label named Label.
		FortuneTellerBtn b = Button(name, parent, typeof(UISlicedSprite), typeof(FortuneTellerBtn)).GetComponent<FortuneTellerBtn>();
		b.type = type;
		b.bgSprite = b.GetComponent<UISlicedSprite>();
		b.uiLabel_ans = Add<UILabel>("Label", b.gameObject);
		return b;
	}

	/// <summary>The multiple-choice question offered with the continue screen.</summary>
	static void BuildContinueQuestion(GameController gameController)
	{
		// The controller lives on a child of the ContinueQuestionView view, and its labels, grid
		// and answer prefab hang under the controller's own object.
		QuestionContinueController q = Add<QuestionContinueController>("ContinueQuestion", View("ContinueQuestionView", UIViewType.Continue));
		q.gameController = gameController;
		q.uiLabel_question = Add<UILabel>("ContinueQuestionText", q.gameObject);
		q.uiLabel_CountDown = Add<UILabel>("ContinueCountDown", q.gameObject);
		q.uiGrid_Ans = Add<UIGrid>("ContinueAnswers", q.gameObject);
		// Built the same way as the fortune teller's answer button, but with the prefix
		// ContinueAnswer and a reference back to this controller, before it becomes q.go_btn.
		QuestionBtn btn = Button("ContinueAnswerBtn", null, typeof(QuestionBtn), typeof(NameByPlace)).GetComponent<QuestionBtn>();
		btn.GetComponent<NameByPlace>().prefix = "ContinueAnswer";
		btn.questionContinueController = q;
		btn.uiLabel_ans = Add<UILabel>("Label", btn.gameObject);
		q.go_btn = Host.MakePrefab(btn.gameObject);
	}

	/// <summary>The maths report after a run (totals, missed questions, syllabus), the maths stats page (last and best
	/// runs), the stats page and the settings they are reached from.</summary>
	static void BuildMathsScreens()
	{
		GameObject options = View("MathsOptions", UIViewType.Options);
		// The EasyMaths checkbox is a child of the GameSettingDifficulty object, so the setting
		// and its one button share a parent.
		GameObject difficulty = Make("Difficulty", options, typeof(GameSettingDifficulty));
		Button("EasyMaths", difficulty, typeof(UICheckbox), typeof(GameSettingDifficultyButton));
		GuiButton(GuiEvents.GuiEventType.Stats, options);
		GuiButton(GuiEvents.GuiEventType.Maths, options);

		GameObject over = View("GameOverMaths", UIViewType.GameOver);
		GuiButton(GuiEvents.GuiEventType.MathsReport, over);

		GameObject report = View("MathsReportPage", UIViewType.MathsReport);
		MathsDisplay display = Add<MathsDisplay>("MathsReportDisplay", report);
		display.type = MathsDisplay.DisplayType.MathsReport;
		// Shown is the target that every report page slides to; ReportPanel stores it as each
		// page's TweenTransform.to.
		Transform shown = Make("Shown", report).transform;
		// Pages go into display.panelList in call order: Summary at 0, Missed at 1 and Syllabus at
		// 2. Reordering these calls changes which index each page gets.
		GameObject summary = ReportPanel("Summary", report, shown, display);
		display.totalAttempt = Add<UILabel>("TotalAttempt", summary);
		display.totalCorrect = Add<UILabel>("TotalCorrect", summary);
		display.grade = Add<UILabel>("Grade", summary);
		GameObject missed = ReportPanel("Missed", report, shown, display);
		display.wrongQuestionPanel = Add<UIDraggablePanel>("MissedList", missed);
		display.wrongQuestionGrid = Add<UIGrid>("MissedGrid", display.wrongQuestionPanel.gameObject);
		// A missed-question row is a prefab with one Question label; UIDragPanelContents lets a
		// drag on the row move its scrolling panel.
		display.wrongQuestionPrefab = Prefab("MissedQuestion", typeof(UIDragPanelContents));
		Add<UILabel>("Question", display.wrongQuestionPrefab);

		// The syllabus page gets its own MathsReportDisplay on top of the panel that ReportPanel
		// made, so it is both a page of display and the owner of the topic list.
		MathsReportDisplay syllabus = ReportPanel("Syllabus", report, shown, display).AddComponent<MathsReportDisplay>();
		syllabus.uiDragPanel = Add<UIDraggablePanel>("SyllabusList", syllabus.gameObject);
		syllabus.ui_grid = Make("SyllabusGrid", syllabus.uiDragPanel.gameObject);
		syllabus.go_ReportBtn = Prefab("TopicRow", typeof(UIDragPanelContents));
		MathsReportBtn topic = syllabus.go_ReportBtn.AddComponent<MathsReportBtn>();
		topic.missionName = Add<UILabel>("Topic", topic.gameObject);
		topic.missionInfo = Add<UILabel>("Content", topic.gameObject);
		topic.spriteDone = Add<UISprite>("Done", topic.gameObject);
		topic.spriteNotDone = Add<UISprite>("NotDone", topic.gameObject);
		syllabus.ui_label_description = Add<UILabel>("NextCharacter", Make("NextCharacterBox", syllabus.gameObject));
		// The picture goes into NextCharacterBox, which is reached as the parent of the label made
		// just above.
		syllabus.characterSprite = Add<UISprite>("NextCharacterPicture", syllabus.ui_label_description.transform.parent.gameObject);
		syllabus.characterSprites = Make("Characters", syllabus.gameObject);
		// The Switch button is tied to the report's MathsDisplay, which holds the page list.
		MathsDisplayBtn next = Button("SwitchReport", report, typeof(MathsDisplayBtn)).GetComponent<MathsDisplayBtn>();
		next.type = MathsDisplayBtn.BtnType.Switch;
		next.display = display;
		GuiButton(GuiEvents.GuiEventType.Maths, report);
		GuiButton(GuiEvents.GuiEventType.MainMenu, report);

		GameObject runs = View("MathsRuns", UIViewType.Maths);
		MathsDisplay stats = Add<MathsDisplay>("MathsStats", runs);
		stats.type = MathsDisplay.DisplayType.MathsStat;
		// The last and best run lists share one prefab object, which RunStatPrefab builds once.
		stats.lastRunStatsPrefab = stats.bestRunStatsPrefab = RunStatPrefab();
		stats.last10Panel = Add<UIDraggablePanel>("LastRuns", runs);
		stats.last10Grid = Add<UIGrid>("LastRunsGrid", stats.last10Panel.gameObject);
		stats.best10Panel = Add<UIDraggablePanel>("BestRuns", runs);
		stats.best10Grid = Add<UIGrid>("BestRunsGrid", stats.best10Panel.gameObject);
		GuiButton(GuiEvents.GuiEventType.Stats, runs);

		GameObject statsView = View("StatsPage", UIViewType.Stats);
		Wire(Add<StatsDisplay>("StatsDisplay", statsView));
		GuiButton(GuiEvents.GuiEventType.Maths, statsView);
	}

	/// <summary>A page of the maths report; the page shown slides to where Shown is.</summary>
	static GameObject ReportPanel(string name, GameObject report, Transform shown, MathsDisplay display)
	{
		GameObject panel = Make(name, report, typeof(UIPanel));
		// Each page starts 2000 units along x and moves into place only when its disabled
		// 0.3-second slide to shown is played.
		panel.transform.localPosition = new Vector3(2000f, 0f, 0f);
		TweenTransform slide = panel.AddComponent<TweenTransform>();
		slide.to = shown;
		slide.duration = 0.3f;
		slide.enabled = false;
		// display.panelList must already exist here; the UIPanel fetched is the one that Make
		// added to this page.
		display.panelList.Add(panel.GetComponent<UIPanel>());
		return panel;
	}

	/// <summary>A row of the last or best runs.</summary>
	static GameObject RunStatPrefab()
	{
		// Built with no parent and returned as the prefab from Host.MakePrefab; its labels and
		// icon are children that the RunStatBtn refers to.
		GameObject row = Make("RunStat", null, typeof(UIDragPanelContents));
		RunStatBtn r = row.AddComponent<RunStatBtn>();
		r.grade = Add<UILabel>("Grade", row);
		r.totalAttempt = Add<UILabel>("Attempts", row);
		r.time = Add<UILabel>("Time", row);
		r.latest = Add<UILabel>("Latest", row);
		r.rank = Add<UILabel>("Rank", row);
		r.timeStamp = Add<UILabel>("Date", row);
		r.mathsLabel = Add<UILabel>("Topic", row);
		r.mathsSprite = Add<UISprite>("Icon", row);
		return Host.MakePrefab(row);
	}
}

/// <summary>Scene glue: names a button made from a prefab after its place among its siblings (prefix + 1, 2, ...), so a
/// player can tap it by name.</summary>
public class NameByPlace : MonoBehaviour
{
	/// <summary>
	/// The text placed before the place number; callers set it right after adding the component.
	/// </summary>
	public string prefix;

	/// <summary>
	/// Counts siblings from the first until it reaches this object, so i is its 1-based place; for
	/// example, the third answer button in a grid becomes Answer3. The name is set only once, at
	/// Start, so reordering later does not rename it.
	/// </summary>
	void Start()
	{
		int i = 0;
		foreach (Transform t in transform.parent) { i++; if (t == transform) break; }
		name = prefix + i;
	}
}
