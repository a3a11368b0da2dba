/*
 * Rewrites the attached text mesh every frame with the current match's objectives, one per line.
 * Each line shows a completed or not-completed code followed by the interpreted progress. It
 * returns silently when the board, match or level is missing.
 */
using UnityEngine;
using GALLAVEL;
using GALLAVEL.Localization;

public class DebugObjectives : AttachedComponent<tk2dTextMesh> {

	void Update() {
		CBoard board = Guaranteed<CBoard>.Instance;
		if (board == null) {
			return;
		}
		CRun match = board.CurrentMatch;
		if (match == null) {
			return;
		}
		ILevel level = match.Level;
		if (level == null) {
			return;
		}
		IConditionsCollection conditions = level.Objectives;
		string text = "<";
		for (int i = 0; i < conditions.Count; ++i) {
			ICondition objective = conditions[i];
            text += objective.Completed ? ">GO<" : ">NC<";
			// The separator is added only between entries, so N objectives give N lines with no
			// trailing break.
			text += conditions[i].ProgressCode.Interpret() + (i + 1 < conditions.Count ? "><\n><" : "");
		}

        Attached.SetLocalizedText(text);
	}
}
