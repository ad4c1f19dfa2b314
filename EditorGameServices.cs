/*
 * Game services backend that does nothing: every hook is empty, login reports false, and the name
 * and player id are empty. As a result, GameServicesBase.sendScore only stores the best score in
 * PlayerPrefs as pending.
 */
using UnityEngine ;

public class EditorGameServices : GameServicesBase {

	protected override void initializeNative() {
	}

	protected override void setAchievementNative(string code) {
	}

	protected override void addAchievementNative(string code, int val) {
	}

	protected override void showAchievementsNative() {
	}

	protected override void sendScoreNative(int val, string board) {
	}

	protected override void showLeaderBoardNative(string board) {
	}

	protected override bool isLoggedNative() {
		return false ;
	}

	protected override void signInNative() {
	}

	protected override void signOutNative() {
	}

	protected override string getShowNameNative() {
		return string.Empty ;
	}

	protected override string getPlayerIDNative() {
		return string.Empty ;
	}

	
}
